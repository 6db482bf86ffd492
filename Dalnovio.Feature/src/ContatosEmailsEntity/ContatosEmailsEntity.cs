/*
 * Maps ns.contatosemails rows: an email address, optionally tied to a person, with a recebe_pedido
 * flag; views list them by email by default.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.ContatosEmailsEntity
{
    [Table("contatosemails", Schema = "ns")]
    [YodaViewOrderBy("Por Email", new string[] { "email" }, Default = true)]
    public class ContatosEmailsEntity: YodaEntity
    {
        [Key]
        public Guid id {get;set;}
        public Guid? pessoa_id {get;set;}
        public string email {get;set;}
        public bool recebe_pedido {get;set;}
    }
}
