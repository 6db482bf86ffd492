// Stand-in for DevExpress (not served): a three-state switch (Default leaves the control's own choice).
namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}
