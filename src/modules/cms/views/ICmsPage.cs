namespace torsaTo.modules.cms.views
{
    /// <summary>
    /// The CMS page; nothing calls a member of it.
    /// </summary>
    public interface ICmsPage
    {
    }
}
