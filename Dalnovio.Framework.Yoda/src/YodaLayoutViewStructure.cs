/*
 * Holds two table layout designers, one for a view's header and one for its body, both built with
 * the same arguments on creation.
 */
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Framework.Yoda
{
    public class YodaLayoutViewStructure
    {

        public TableLayoutControlDesigner Header { get; private set; }

        public TableLayoutControlDesigner Body { get; private set; }

        public YodaLayoutViewStructure()
        {
            Header = new TableLayoutControlDesigner(0, true);

            Body = new TableLayoutControlDesigner(0, true);
        }
    }

}
