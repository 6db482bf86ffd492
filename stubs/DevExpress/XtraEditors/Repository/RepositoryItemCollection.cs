// Stand-in for DevExpress (not served): the editor settings a container (a bar manager) keeps.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
    }
}
