/*
 * Single-member enums that fix report module number 7 and system number 4.
 */
namespace Dalnovio.Feature.Relatorios
{
    public enum ModulosRelatorio
	{
		Etiqueta = 7
	}

	public enum Sistemas_ModulosRelatorio
	{
		Estoque = 4
	}
}
