/*
 * Gives one entry point to the four image components: each method returns whatever that
 * component's static GetInstance yields, so callers reach every icon set through a ResourceImage.
 */
using Dalnovio.Common.Utils;

namespace Dalnovio.Common.Resource
{
    public class ResourceImage : SimpleSingleton<ResourceImage>
    {

        public ResourceImageViewBrowser GetViewBrowser()
        {
            return ResourceImageViewBrowser.GetInstance();

        } 

        public ResourceImageViewEdit ViewEdit()
        {
            return ResourceImageViewEdit.GetInstance();
        }

        public ResourceImageViewForm ViewForm()
        {
            return ResourceImageViewForm.GetInstance();
        }

        public ResourceImageFeature Feature()
        {
            return ResourceImageFeature.GetInstance();
        }


    }
}
