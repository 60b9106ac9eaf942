namespace App.Gallery
{
  internal partial class LocalizedTreeNode
  {
    /// <summary>
    /// The event or to-do folder the node shows.
    /// </summary>
    protected global::Connections.Repository repository;

    /// <summary>
    /// A node for iRepository with its sub-folders; the caption is the localised text of the
    /// folder name ("CALENDAR" shows the string CALENDAR of the table).
    /// </summary>
    public LocalizedTreeNode(global::Connections.Repository iRepository)
    {
      this.repository = iRepository;
      this.caption = iRepository.Name;
      this.Text = this.Localize(this.caption);
      this.Name = iRepository.Id;
      foreach (global::Connections.Repository child in iRepository.SubRepositories)
      {
        this.Nodes.Add(new LocalizedTreeNode(child));
      }
    }

    public global::Connections.Repository Repository
    {
      get
      {
        return this.repository;
      }
    }
  }
}
