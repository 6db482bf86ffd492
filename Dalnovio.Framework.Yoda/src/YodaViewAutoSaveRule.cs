using System.ComponentModel;
namespace Dalnovio.Framework.Yoda {
    /// <summary>
    /// Save steps grouped by operation, each as before, during and after. One bit each, so a view
    /// can register one action for several steps (Insert | Update).
    /// </summary>
    [System.Flags]
    public enum YodaViewAutoSaveRule : int
    {
        [Description("Antes de Inserir")]
        BeforeInsert = 1,
        [Description("Inserindo")]
        Insert = 2,
        [Description("Depois de Inserir")]
        AfterInsert = 4,

        [Description("Antes de Excluir")]
        BeforeDelete = 8,
        [Description("Excluindo")]
        Delete = 16,
        [Description("Depois de Excluir")]
        AfterDelete = 32,

        [Description("Antes de Salvar")]
        BeforeUpdate = 64,
        [Description("Salvando")]
        Update = 128,
        [Description("Depois de Salvar")]
        AfterUpdate = 256
    }
}
