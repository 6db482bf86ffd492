// Stand-in for DevExpress (not served): a component that keeps editor settings for the editors it
// shows (a bar manager's edit items).
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Container
{
    public class ComponentEditorContainer : Component
    {
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
    }
}
