/*
 * Model for changing a proposal line. The linha_* fields describe the row's type, order and owner,
 * the object_* fields describe the item it holds, and the rest tie it to catalog offers and
 * contract complements.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("ns", "api_PropostaItemAlterar")]
    public class PropostaItemAlterarAPI : APIModel
    {
        public string documentoitem { get; set; }
        public string id_documento_associado { get; set; }
        /// <summary>
        /// linha_tipo uses TipoLinha, while linha_datatype, tipocapitulo, finalidade, aprovado and
        /// tipo_owner are bare ints, so this type does not check their allowed values.
        /// </summary>
        public TipoLinha linha_tipo { get; set; }
        public int linha_datatype { get; set; }
        public int linha_ordem { get; set; }
        public string linha_owner { get; set; }
        public string linha_object { get; set; }
        public string object_codigo { get; set; }
        public string object_descricao { get; set; }
        public decimal object_quantidade { get; set; }
        public string object_unidade { get; set; }
        public string object_unidade_codigo { get; set; }
        public string object_unidade_descricao { get; set; }
        public decimal object_valor_unitario { get; set; }
        public decimal object_valor_desconto { get; set; }
        public int tipocapitulo { get; set; }
        public int finalidade { get; set; }
        public int aprovado { get; set; }
        public int tipo_owner { get; set; }
        public string catalogooferta { get; set; }
        public string contratocomplemento { get; set; }
        public string itemcontratocomplemento { get; set; }
        public bool complementado { get; set; }
        public string object_categoriaproduto { get; set; }
        public String object_anotacao { get; set; }
        /// <summary>
        /// object_valor_frete is a non-nullable decimal, so a line without freight carries zero.
        /// </summary>
        public decimal object_valor_frete { get; set; }
        public String observacao_expedicao { get; set; }
    }
}
