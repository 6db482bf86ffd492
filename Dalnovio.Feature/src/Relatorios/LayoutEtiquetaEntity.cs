/*
 * Label layout row in ns.etiquetaslayouts, ordered by codigo by default, with a left-joined link
 * to its print layout. Its three methods copy fields into the API request models used by
 * LayoutEtiquetaController for create, update and delete.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Relatorios
{
    [Table("etiquetaslayouts",Schema="ns")]
    [YodaViewOrderBy("Por Codigo", new string[] { "codigo" }, Default = true)]
    public class LayoutEtiquetaEntity : YodaEntity
    {
       // ConfiguracoesEtiqueta stores this Guid as text in the configuration's valor.
       [Key]
       public Guid etiquetalayout { get; set; }               
       
       [YodaViewDisplay("Código")]    
       public string codigo { get; set; }

       public string descricao { get; set; }

       public TipoLayoutEtiqueta tipo { get; set; }
       
       // Filters which screen lists the row: Volume in ConfiguracoesEtiqueta, CodigoBarra in the
       // barcode browser.
       public FinalidadeLayoutEtiqueta finalidade { get; set; }
       
       // Foreign key to Layout_ImpressaoEntity.layoutrelatorio; the navigation below is marked for
       // a left join.
       public int id_relatorio { get; set; }

       [ForeignKey("id_relatorio")]
       [YodaViewJoinType(JoinType = YodaJoinType.Left)]
       public virtual Layout_ImpressaoEntity Layout { get; set; }

       // Create and update models carry the same five fields; tipo is not copied into either.
       public APIModel ParserToLayoutEtiquetaNovoAPI()
       {
           LayoutEtiquetaNovoAPI result = new LayoutEtiquetaNovoAPI();
           result.etiquetalayout = this.etiquetalayout;
           result.codigo = this.codigo;
           result.descricao = this.descricao;
           result.id_relatorio = this.id_relatorio;
           result.finalidade = this.finalidade;                       
           return result;
       }

       public APIModel ParserToLayoutEtiquetaAlterarAPI()
       {
           LayoutEtiquetaAlterarAPI alterarAPI = new LayoutEtiquetaAlterarAPI();
           alterarAPI.etiquetalayout = this.etiquetalayout;
           alterarAPI.codigo = this.codigo;
           alterarAPI.descricao = this.descricao;
           alterarAPI.id_relatorio = this.id_relatorio;
           alterarAPI.finalidade = this.finalidade;                     
           return alterarAPI;
       }

       // Delete needs only the key.
       public APIModel ParserToLayoutEtiquetaExcluirAPI()
       {
           LayoutEtiquetaExcluirAPI excluirAPI = new LayoutEtiquetaExcluirAPI();
           excluirAPI.etiquetalayout = this.etiquetalayout;
           return excluirAPI;
       }        
    }
}
