/*
 * Search lookup over CategoriaAtivoEntity records, showing codigo and descricao. The second
 * constructor fixes a TipoCategoriaAtivo, and RegisterConstraints then limits the records to that
 * type. The first constructor leaves all types visible.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe categorias de ativos, código e descrição, filtra por tipo e traz CategoriaAtivoEntity
    /// </summary>
    public class CategoriaAtivoViewLookup: YodaViewLookup<CategoriaAtivoEntity>
    {
        /// <summary>
        /// A null value means no type filter; only the typed constructor sets it.
        /// </summary>
        private TipoCategoriaAtivo? Tipo { get; set; }

        public CategoriaAtivoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { CategoriaAtivoEntity.Field.Codigo.GetEnumDescription(),
                CategoriaAtivoEntity.Field.Descricao.GetEnumDescription() })
        {
            this.Tipo = null;
        }

        public CategoriaAtivoViewLookup(TipoCategoriaAtivo a_tipo, IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { CategoriaAtivoEntity.Field.Codigo.GetEnumDescription(),
                CategoriaAtivoEntity.Field.Descricao.GetEnumDescription() })
        {
            this.Tipo = a_tipo;

        }

        public override void RegisterConstraints()
        {
            base.RegisterConstraints();
            // The tipo constraint is pushed only when a type was given. The
            // YodaViewGetCurrentValue lambda reads Tipo at the moment the value is requested and
            // passes the enum as its int value.
            if (this.Tipo.HasValue)
            {
                CategoriaAtivoEntity v_entity = new CategoriaAtivoEntity();

                this.PushConstraint(v_entity.Property(x => x.tipo), new YodaViewGetCurrentValue(() =>
                {
                    return (int)this.Tipo.Value;
                }), true);
            }
        }
    }
}
