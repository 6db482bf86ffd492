/*
 * Delete payload for a contact, holding only the id. ContatoEntity.ParserToContatoExcluirAPI fills
 * it and ContatoController.Delete executes it.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.CodeDom;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.InformacaoAdicional
{
    [APIAttribute("ns", "api_contatoexcluir")]
    public class ContatoExcluirAPI : APIModel
    {
        public Guid id { get; set; }
    }
}
