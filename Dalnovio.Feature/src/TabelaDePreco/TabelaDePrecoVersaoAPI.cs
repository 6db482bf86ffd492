/*
 * Untagged base model for price table versions: a start date, a decimal increase, the
 * reajustar_existantes flag and a list of new items.
 */
using Dalnovio.API;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.TabelaDePreco
{
    class TabelaDePrecoVersaoAPI : APIModel
    {
        public Guid id { get; set; }
        public Guid id_tabela_de_preco { get; set; }
        public DateTime vigencia { get; set; }
        public decimal aumento { get; set; }
        public bool reajustar_existantes { get; set; }
        public List<TabelaDePrecoItemNovoAPI> itens { get;set; }
    }
}
