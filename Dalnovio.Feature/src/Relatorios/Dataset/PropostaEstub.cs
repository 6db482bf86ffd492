/*
 * Holds the proposal header and its two lists as three object-typed tables; callers add rows
 * through each table's Add...Row, with values in column order.
 */
using System.Data;

namespace Dalnovio.Feature.Relatorios
{
    /// <summary>
    /// Data of the proposal report (Proposta.rdlc): the proposal, its stages and its offered items.
    /// </summary>
    public class PropostaEstub : DataSet
    {
        /// <summary>
        /// Property initializers run first, so all three tables exist when they are added here.
        /// </summary>
        public PropostaEstub() : base("PropostaEstub")
        {
            Tables.Add(Proposta);
            Tables.Add(Etapas);
            Tables.Add(Itens);
        }

        public PropostaDataTable Proposta { get; } = new PropostaDataTable();

        public EtapasDataTable Etapas { get; } = new EtapasDataTable();

        public ItensDataTable Itens { get; } = new ItensDataTable();

        public class PropostaDataTable : ReportDataTable
        {
            public PropostaDataTable() : base("Proposta", "numero", "cliente", "endereco", "contato", "projeto", "empresa", "local_data",
                "mostrar_produto", "complemento", "data_validade", "mostrar_etapas", "mostrar_complemento", "empresa_endereco",
                "empresa_telefone", "empresa_email", "empresa_cnpj", "endereco_instalacao", "imagem_complemento") { }

            /// <summary>
            /// Eighteen values fill the columns in order; mostrar_produto, mostrar_etapas and
            /// mostrar_complemento are object columns, so whatever value type is passed is kept as
            /// given.
            /// </summary>
            public DataRow AddPropostaRow(params object[] a_values) => Rows.Add(a_values);
        }

        public class EtapasDataTable : ReportDataTable
        {
            public EtapasDataTable() : base("Etapas", "descricao", "valor", "titulo") { }

            /// <summary>
            /// Example: AddEtapasRow("Montagem", 1500m, "Etapa 1") puts "Montagem" in descricao,
            /// 1500 in valor and "Etapa 1" in titulo.
            /// </summary>
            public DataRow AddEtapasRow(params object[] a_values) => Rows.Add(a_values);
        }

        public class ItensDataTable : ReportDataTable
        {
            public ItensDataTable() : base("Itens", "descricao", "quantidade", "valor_total", "unidade") { }

            public DataRow AddItensRow(params object[] a_values) => Rows.Add(a_values);
        }
    }
}
