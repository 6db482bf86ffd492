/*
 * Defines label layout kind, purpose and action as enums numbered from 0 in declaration order;
 * only LayoutAction has no Description texts.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Relatorios
{
    public enum TipoLayoutEtiqueta
    {
        [Description("Padrão")]
        Padrao,
        [Description("Report Builder")]
        ReportBuilder
    }

    public enum FinalidadeLayoutEtiqueta
    {
        [Description("Produto")]
        Produto,
        [Description("Volume")]
        Volume,
        [Description("CodigoBarra")]
        CodigoBarra
    }

	public enum LayoutAction
	{
		Imprimir,
		Alterar
	}
}
