/*
 * Holds an email's recipients, subject and message as plain strings.
 */
using System;

namespace Dalnovio.Feature.Negocio
{
    public class Email
    {
        public String destinatarios { get; set; }
        public String assunto { get; set; }
        public String mensagem { get; set; }
    }
}
