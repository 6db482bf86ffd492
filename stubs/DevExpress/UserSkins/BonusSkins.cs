// Stand-in for DevExpress (not served): registers DevExpress's extra skins (artwork, not drawn
// here, so there is nothing to register).
namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static void Register() { }
    }
}
