/*
 * Maps rows of the servicos.catalogosdeofertas table to offer catalogs that form a tree, because
 * each catalog can point through catalogodeoferta_pai to another catalog's key. It turns itself
 * into three API payloads for create, update and delete. Ids are sent as strings, and the type is
 * sent as its integer value.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
    [Table("catalogosdeofertas", Schema = "servicos")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
    public class CatalogoOfertaEntity : YodaEntity
    {
        [Key]
        public Guid catalogodeoferta { get; set; }
        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String codigo { get; set; }
        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public String descricao { get; set; }
        public Guid? id_grupoempresarial { get; set; }

        // The tree attribute names catalogodeoferta as the key this column refers to; a null value
        // marks a root catalog.
        [YodaViewTreeParent("catalogodeoferta")]
        public Guid? catalogodeoferta_pai { get; set; }


        public TipoCatalogo tipo { get; set; }

        public Guid? categoriadeproduto { get; set; }

        #region LinksExternos
        [ForeignKey("catalogodeoferta_pai")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Pai", "codigo")]
        public virtual CatalogoOfertaEntity CatalogoDeOfertaPai { get; set; }
        #endregion

        // A null catalogodeoferta_pai becomes an empty string in the payload, because
        // Nullable.ToString returns an empty string when no value is present.
        public CatalogoOfertaNovoAPI ParserToCatalogoOfertaNovoAPI()
        {
            CatalogoOfertaNovoAPI CatalogoOfertaNovoAPIitem = new CatalogoOfertaNovoAPI();
            CatalogoOfertaNovoAPIitem.catalogodeoferta = catalogodeoferta.ToString();
            CatalogoOfertaNovoAPIitem.codigo = codigo;
            CatalogoOfertaNovoAPIitem.descricao = descricao;
            // The business group is read from the current session singleton, not from this
            // entity's id_grupoempresarial, so the payload follows whatever the session holds when
            // this runs.
            CatalogoOfertaNovoAPIitem.id_grupoempresarial = Common.Utils.SimpleSingleton<Framework.CoreApplication.SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
            CatalogoOfertaNovoAPIitem.catalogodeoferta_pai = catalogodeoferta_pai.ToString();
            // Renumbering TipoCatalogo members changes the value that is sent.
            CatalogoOfertaNovoAPIitem.tipo = (Int32)tipo;
            return CatalogoOfertaNovoAPIitem;
        }

        // This builds the same fields as the create payload, including the session business group.
        public CatalogoOfertaAlterarAPI ParserToCatalogoOfertaAlterarAPI()
        {
            CatalogoOfertaAlterarAPI CatalogoOfertaAlterarAPIitem = new CatalogoOfertaAlterarAPI();
            CatalogoOfertaAlterarAPIitem.catalogodeoferta = catalogodeoferta.ToString();
            CatalogoOfertaAlterarAPIitem.codigo = codigo;
            CatalogoOfertaAlterarAPIitem.descricao = descricao;
            CatalogoOfertaAlterarAPIitem.id_grupoempresarial = Common.Utils.SimpleSingleton<Framework.CoreApplication.SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
            CatalogoOfertaAlterarAPIitem.catalogodeoferta_pai = catalogodeoferta_pai.ToString();
            CatalogoOfertaAlterarAPIitem.tipo = (Int32)tipo;
            return CatalogoOfertaAlterarAPIitem;
        }

        // Only the key is needed to delete.
        public CatalogoOfertaExcluirAPI ParserToCatalogoOfertaExcluirAPI()
        {
            CatalogoOfertaExcluirAPI CatalogoOfertaExcluirAPIitem = new CatalogoOfertaExcluirAPI();
            CatalogoOfertaExcluirAPIitem.catalogodeoferta = catalogodeoferta.ToString();
            return CatalogoOfertaExcluirAPIitem;
        }
    }
}
