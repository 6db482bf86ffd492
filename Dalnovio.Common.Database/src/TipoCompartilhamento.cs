namespace Dalnovio.Common.Database
{
    /// <summary>
    /// Enum que representa tipo de compartilhamento. 
    /// No caso de GrupoEmpresarial será feita a consulta no GrupoEmpresarial e no caso de Empresa será feita a consulta na Empresa.
    /// </summary>
    public enum TipoCompartilhamento
    {
        /// <summary>
        /// Clear sets this member, making it the reset default.
        /// </summary>
        GrupoEmpresarial,
        Empresa,
        Estabelecimento
    }
}
