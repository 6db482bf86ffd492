// Stand-in for DevExpress (not served): switches skinned drawing of forms on. Skins are
// DevExpress artwork and are not drawn here: forms keep the window's own frame.
namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static void EnableFormSkins() { }
        public static void EnableMdiFormSkins() { }
    }
}
