/*
 * Carries the data of a new pessoa física for the novo operation, with the same property set as
 * the Alterar and GerarCliente models. Value types such as the Guids and bools always carry a
 * value. Only the Nullable properties, the strings and the reference types (the address and the
 * shared-entity list) can be null.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.InformacaoAdicional;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.PessoaFisica
{
    /// <summary>
    /// Esta classe representa o model para efetuar a operação PessoaFisicaNovo na API
    /// </summary>
    [API.APIAttribute("ns", "api_pessoafisicanovo")]
    public class PessoaFisicaNovoAPI : API.APIModel
    {
        
        /// <summary>
        /// A plain Guid, so if it is never assigned it is sent as Guid.Empty.
        /// </summary>
        public Guid pessoafisica { get; set; } 
        
        public string codigo { get; set; } 
        
        public string nome { get; set; } 
        
        public string cpf { get; set; } 
        
        public bool vendedorativado { get; set; } 
        
        public bool tecnicoativado { get; set; } 
        
        public Nullable<Dalnovio.Common.Utils.Sexo> sexo { get; set; } 
        
        public string email { get; set; } 
        
        public Nullable<DateTime> datanascimento { get; set; } 
        
        public Guid categoria { get; set; } 
        
        public Nullable<Guid> usuario { get; set; } 
        
        public bool bloqueado { get; set; } 
        
        public string numerorg { get; set; } 

        public string orgaoexpedidorrg { get; set; }

        public string observacao { get; set; }

        public List<EntidadeCompartilhadoraAPI> entidadecompartilhadora { get; set; } 
      
        /// <summary>
        /// Starts as null, since the class creates no EnderecoAPI on its own.
        /// </summary>
        public EnderecoAPI enderecoprincipal { get; set; } 
      
        public string mensagem_de_alerta { get; set; } 
      
        public Nullable<decimal> altura { get; set; } 
      
        public Nullable<decimal> peso { get; set; } 
      
        public string autorizacao { get; set; } 
      
    }
}
