/*
 * Trip lookup over ViagemEntity that passes its context, search editor, text editor and the field
 * names codigo and data to the base.
 */
namespace Dalnovio.Feature.Viagem
{
	using System.Windows.Forms;

	using Dalnovio.Framework.Yoda;
	
	using DevExpress.XtraEditors;

	public class ViagemViewLookup : YodaViewLookup<ViagemEntity>
	{
        public ViagemViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit) : base(a_context, a_lookup, a_textEdit, new string[2] { "codigo", "data" }) { }
	}
}
