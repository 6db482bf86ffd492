/*
 * Marks an APIModel subclass with the database schema and function name that APIModel.GetSchema
 * and GetName read to build the call.
 */
using System;

namespace Dalnovio.API
{
    [AttributeUsage(AttributeTargets.Class)]
    public class APIAttribute : Attribute
    {
        public string Nome { get; private set; }
        public string Schema { get; private set; }

        public APIAttribute(string a_schema, string a_nome)
        {
            this.Schema = a_schema;
            this.Nome = a_nome;
        }
    }
}
