/*
 * A search lookup over SerieEstabelecimentoEntity that restricts rows by establishment and fetches
 * records through a decorating controller. After the base retrieves a record by id, the controller
 * runs a decorator on it, which by default loads the related lean establishment into the
 * Estabelecimento property.
 */
using Dalnovio.Framework.Yoda;

using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;
using System;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class SerieEstabelecimentoViewLookup : YodaViewLookup<SerieEstabelecimentoEntity>
    {
        /// <summary>
        /// When colunas is null, the lookup shows the emitting establishment's code and description
        /// columns.
        /// </summary>
        public SerieEstabelecimentoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit, string[] colunas = null) : base(a_context, a_lookup, a_textEdit, colunas ?? new string[] { "codigo_estabelecimento_emitente", "descricao_estabelecimento_emitente" }, new DecoratedSerieController())
        {
        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<EstabelecimentoEntity>("estabelecimento"));
        }

        /// <summary>
        /// This wraps RetriveByID so that every non-null entity returned passes through
        /// EntityDecorator.
        /// </summary>
        private class DecoratedSerieController : YodaController<SerieEstabelecimentoEntity>
        {

            private Action<SerieEstabelecimentoEntity> EntityDecorator { get; set; }


            public DecoratedSerieController(Action<SerieEstabelecimentoEntity> decorator = null)
            {
                // When no decorator is passed, DefaultDecorator is used.
                this.EntityDecorator = decorator ?? DefaultDecorator;
            }

            private void DefaultDecorator(SerieEstabelecimentoEntity entity)
            {
                // This needs estabelecimento to have a value, since Value throws on null, and it
                // makes one extra retrieval per decorated entity.
                entity.Estabelecimento = new YodaController<EstabelecimentoLeanEntity>().RetrieveById(entity.estabelecimento.Value);
            }

            public override SerieEstabelecimentoEntity RetriveByID(SerieEstabelecimentoEntity a_entity)
            {
                var entity = base.RetriveByID(a_entity);

                // The decorator is skipped when the base returns null, so DefaultDecorator
                // never sees a missing entity.
                if (entity != null && this.EntityDecorator != null)
                    this.EntityDecorator(entity);

                return entity;
            }
        }
    }
}
