/*
 * Maps one history entry of the estoque.ra_historicos table, tied by ra to its parent order and
 * listed newest first by lastupdate unless another ordering is chosen.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    [Table("ra_historicos", Schema = "estoque")]
    [YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class OrdemExpedicaoHistoricoEntity : YodaEntity
    {
        [Key]
        public Guid ra_historico { get; set; }
        public Guid ra { get; set; }
        public DateTime data { get; set; }
        public HistoricoOrigemOrdemExpedicao origem { get; set; }
        public Guid usuario { get; set; }
        public string historico { get; set; }
        public DateTime lastupdate { get; set; }

        // A new entry is dated today at midnight, since DateTime.Today has no time part, and is
        // marked as coming from the system until the caller sets origem.
        public OrdemExpedicaoHistoricoEntity()
        {
            this.data = DateTime.Today;
            this.origem = HistoricoOrigemOrdemExpedicao.Sistema;
        }
    }
}
