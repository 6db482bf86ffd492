using System.ComponentModel;
namespace Dalnovio.Framework.Yoda {
    /// <summary>
    /// Save steps grouped by operation, each as before, during and after. Values are implicit from
    /// zero, so reordering members changes their integers.
    /// </summary>
    public enum YodaViewAutoSaveRule : int
    {
        [Description("Antes de Inserir")]
        BeforeInsert,
        [Description("Inserindo")]
        Insert,
        [Description("Depois de Inserir")]
        AfterInsert,

        [Description("Antes de Excluir")]
        BeforeDelete,
        [Description("Excluindo")]
        Delete,
        [Description("Depois de Excluir")]
        AfterDelete,

        [Description("Antes de Salvar")]
        BeforeUpdate,
        [Description("Salvando")]
        Update,
        [Description("Depois de Salvar")]
        AfterUpdate
    }
}
