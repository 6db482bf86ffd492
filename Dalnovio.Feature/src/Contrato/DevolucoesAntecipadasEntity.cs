/*
 * Maps rows of an early-return view to an entity that the list screen groups by establishment and
 * sorts by closing date, newest first. The entity can be turned into an update payload or a
 * creation payload. Both payloads carry the id, treatment, value and comment, and each stamps the
 * current local time and the user code of the current database session. A session with a user must
 * therefore exist before either converter is called.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_devolucoes_antecipadas", Schema = "locacoes")]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "id_estabelecimento")]
    [YodaViewOrderBy("Por Data de Encerramento", new string[] { "data_encerramento" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class DevolucoesAntecipadasEntity : YodaBaseEntity
    {
        [Key]
        public Guid id { get; set; }

        [YodaViewDisplay("Pedido")]
        public String numero_pedido { get; set; }

        [YodaViewDisplay("Data do Pedido", DataType = YodaDataType.Date)]
        public DateTime data_pedido{ get; set; }

        [YodaViewDisplay("Prazo Mínimo para Devolução", DataType = YodaDataType.Date)]
        public DateTime? prazo_minimo_devolucao { get; set; }

        [YodaViewDisplay("Contrato")]
        public String codigo { get; set; }

        [YodaViewDisplay("Encerramento")]
        public String numero_encerramento { get; set; }

        [YodaViewDisplay("Data do Encerramento", DataType = YodaDataType.Date)]
        public DateTime data_encerramento { get; set; }

        [YodaViewDisplay("OS Retirada")]
        public String numero_os { get; set; }

        // Nullable, so a row with no treatment chosen yet maps to null rather than the enum's
        // default member.
        [YodaViewDisplay("Tratamento")]
        public TipoTratamentoCobranca? tratamento { get; set; }

        [YodaViewDisplay("Valor")]
        public Double? valor { get; set; }

        [YodaViewDisplay("Data do Pagamento", DataType = YodaDataType.Date)]
        public DateTime? data_pagamento { get; set; }

        // Not shown in the grid, but both payloads carry it, so edits made to it are persisted.
        public String comentario { get; set; }

        // Only the creation payload copies this, which links the new record to its pickup service
        // order.
        public Guid? id_ordemservico_retirada { get; set; }

        // Builds the update payload from the editable columns only; order, contract and closing
        // fields stay out. The record keeps the same id.
        public DevolucoesAntecipadasAlterarAPI ParserToDevolucoesAntecipadasAlterarAPI()
        {
            // updated_by is read from the session singleton at call time, so it records whoever
            // converts the entity, not whoever loaded it.
            return new DevolucoesAntecipadasAlterarAPI()
            {
                id = this.id,
                tratamento = this.tratamento,
                valor = this.valor,
                data_pagamento = this.data_pagamento,
                comentario = this.comentario,
                updated_at = DateTime.Now,
                updated_by = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo
            };
        }

        // Unlike the update payload, this one leaves out the payment date and adds the pickup
        // order id. It stamps created_at and created_by instead of the update fields.
        internal DevolucoesAntecipadasNovoAPI ParserToDevolucoesAntecipadasNovoAPI()
        {
            return new DevolucoesAntecipadasNovoAPI()
            {
                id = this.id,
                tratamento = this.tratamento,
                valor = this.valor,
                comentario = this.comentario,
                created_at = DateTime.Now,
                created_by = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo,
                id_ordemservico_retirada = this.id_ordemservico_retirada
            };
        }
    }
}
