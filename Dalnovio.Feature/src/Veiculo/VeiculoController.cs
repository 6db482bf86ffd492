/*
 * Sends vehicle inserts, updates and deletes to a remote API. Each controller method turns the
 * entity into the matching attribute-tagged request model and runs it through an APIController,
 * returning that call's result set.
 */
namespace Dalnovio.Feature.Veiculo
{
    using ClosedXML.Excel;
    using Dalnovio.Common.Utils;
    using Dalnovio.Common.Resource;
    using Dalnovio.Framework.CoreApplication;
    using Dalnovio.Framework.Yoda;

    using System;
    using System.Data.Entity;
    using System.Linq.Expressions;
    using System.Security.Cryptography;
    using System.Windows.Forms;

    using Dalnovio.API;
    using Npgsql;
    using Dalnovio.Common.Database;


    /// <summary>
    /// The attribute ties this model to the "api_veiculoalterar" endpoint under "estoque". It
    /// carries the same eight values as VeiculoNovoAPI, so a field added to one usually needs
    /// adding to the other.
    /// </summary>
    [Dalnovio.API.APIAttribute("estoque", "api_veiculoalterar")]
    public class VeiculoAlterarAPI : APIModel
    {
        
        public System.Guid veiculo { get; set; }
		
        public string codigo { get; set; }
		
        public string placa { get; set; }
		
        public string renavam { get; set; }
		
        public int ano { get; set; }
		
        public string modelo { get; set; }
		
        public string rntc { get; set; }
		
        public System.Guid empresa { get; set; }

    }

    /// <summary>
    /// Deleting a vehicle sends only its key, unlike the new and change models, which carry the
    /// full record.
    /// </summary>
    [Dalnovio.API.APIAttribute("estoque", "api_veiculoexcluir")]
    public class VeiculoExcluirAPI : APIModel
    {
        
        public System.Guid veiculo { get; set; }

    }

    [Dalnovio.API.APIAttribute("estoque", "api_veiculonovo")]
    public class VeiculoNovoAPI : APIModel
    {
        
        public System.Guid veiculo { get; set; }
		
        public string codigo { get; set; }
		
        public string placa { get; set; }
		
        public string renavam { get; set; }
		
        public int ano { get; set; }
		
        public string modelo { get; set; }
		
        public string rntc { get; set; }
		
        public System.Guid empresa { get; set; }

    }

    public class VeiculoController : YodaController<VeiculoEntity>
    {
        /// <summary>
        /// Each call creates a new APIController, runs one request and disposes the controller when
        /// the using block ends. The result set is returned directly, and exceptions are not caught
        /// here.
        /// </summary>
        public APIResultSet Insert(VeiculoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToVeiculoNovoAPI());
            }
        }

        public APIResultSet Update(VeiculoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToVeiculoAlterarAPI());
            }
        }

        public APIResultSet Delete(VeiculoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToVeiculoExcluirAPI());
            }
        }

    }
}
