/*
 * Three roles, numbered Editor 0, Viewer 1 and None 2.
 */
namespace RENNOTIA.Build
{
    public enum SGBundleTypeRole
    {
        Editor = 0,
        Viewer,
        None,
    }
}
