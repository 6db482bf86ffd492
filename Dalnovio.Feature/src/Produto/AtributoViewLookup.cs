/*
 * Search lookup over AtributoEntity records that shows only the Descricao field.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe atributos, descrição e traz AtributoEntity
    /// </summary>
    public class AtributoViewLookup: YodaViewLookup<AtributoEntity>
    {
        /// <summary>
        /// The column name handed to the base lookup is the enum description of
        /// AtributoEntity.Field.Descricao.
        /// </summary>
        public AtributoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { AtributoEntity.Field.Descricao.GetEnumDescription() })
        {
            
        }
    }
}
