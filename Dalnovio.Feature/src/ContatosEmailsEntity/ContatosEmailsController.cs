/*
 * Controller for ContatosEmailsEntity that adds nothing to the generic YodaController behaviour.
 */
using System.Linq.Expressions;
using Dalnovio.Framework.Yoda;


namespace Dalnovio.Feature.ContatosEmailsEntity
{
    public class ContatosEmailsController : YodaController<ContatosEmailsEntity>
    {
         public ContatosEmailsController() : base()
        {

        }


    }
}
