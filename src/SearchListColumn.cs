/*
 * Header for one search result column: it holds a sort option and a click state and, when clicked,
 * hands both to its parent SearchModel to re-sort.
 */
namespace LandeRa.Code
{
  using Microsoft.MediaCenter.UI;

  public class SearchListColumn : ModelItem
  {
    public SearchModel Parent;
    public SortOption Option;

    public SearchListColumn(ModelItem parent)
    {
      this.Owner = parent;
    }

    private int _state;
    public int State
    {
      get
      {
        return _state;
      }
      set
      {
        this._state = value;
        this.FirePropertyChanged("State");
      }
    }

    private string _caption;
    public string Caption
    {
      get
      {
        return _caption;
      }
      set
      {
        this._caption = value;
      }
    }

    public void OnClick()
    {
      // After a sort by option the state is -1, so the next click only reverses that order; any
      // other state sorts afresh by the option.
      if (this.State == -1)
      {
        this.Parent.SortOption = this.Option;
        this.State = 2;
        this.Parent.Sort(true, this);
      }
      else
      {
        this.Parent.SortOption = this.Option;
        this.State = -1;
        this.Parent.Sort(false, this);
      }
    }
  }
}
