/*
 * Gives user account status as an enum, with Ativo stored as 0 and Bloqueado as 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.source.Usuario
{
	public enum UsuarioSituacao
	{
		[Description("Ativo")]
		Ativo = 0,
		[Description("Bloqueado")]
		Bloqueado = 1
	}
}
