/*
 * Holds the search page state: a search term, the teaser results, a pager over them, a result
 * count label and five sortable column headers. Results load lazily on the first read of
 * SearchResults or explicitly through Search. Both fetch a first batch and, when the server
 * reports more than 25 hits, queue GetAdditionalTeasers to append the next batch later. Search,
 * GetAdditionalTeasers and Sort each build a new TeaserPager after changing the array, because the
 * pager is given the array when it is built. A column click calls Sort, which reorders the array,
 * syncs the column states and invokes OnSorting.
 */
namespace LandeRa.Code
{
  using System;
  using Microsoft.MediaCenter.UI;
  using System.Collections.Generic;

  public class SearchModel : BasePageModel
  {
    private Command _onSorting;
    private TeaserPager _pager;
    private SortOption _sortOption;
    public Command OnSorting
    {
      get
      {
        // Created on first read with this model as owner, so a listener can attach before Sort
        // invokes it.
        if (this._onSorting == null)
        {
          this._onSorting = new Command(this);
        }
        return this._onSorting;
      }
      set
      {
        this._onSorting = value;
      }
    }

    public TeaserPager Pager
    {
      get
      {
        // Reading the pager first can trigger the lazy search in SearchResults. This default pager
        // passes false as its last argument, where the other builders pass a flag.
        if (this._pager == null)
        {
          this._pager = new TeaserPager(this.SearchResults, 5, 0, this.State, "", false,false);
        }
        return _pager;
      }
      set
      {
        this._pager = value;
        this.FirePropertyChanged("Pager");
      }
    }

    public string SearchCountLabel
    {
      get
      {
        return _searchCountLabel;
      }
      set
      {
        this._searchCountLabel = value;
        this.FirePropertyChanged("SearchCountLabel");
      }
    }

    public SortOption SortOption
    {
      get
      {
        return _sortOption;
      }
      set
      {
        // Raises a notification only on a real change, so clicking the column that is already
        // current raises no SortOption notification.
        if (this._sortOption != value)
        {
          this._sortOption = value;
          this.FirePropertyChanged("SortOption");
        }

      }
    }

    private string _searchCountLabel = "";

    public SearchModel()
    {
    }

    public void AddToMerkliste(Teaser teaser)
    {
      // Toggles the teaser in the user collection for the current State, then re-reads membership
      // so the flag matches what the collection now holds.
      if (Application.Current.UserCollection.TeaserIsInCollection(teaser, State))
      {
        Application.Current.UserCollection.RemoveTeaser(teaser, State);
      }
      else
      {
        Application.Current.UserCollection.AddTeaser(teaser, State);
      }
      teaser.IsInUserCollection = Application.Current.UserCollection.TeaserIsInCollection(teaser, State);
    }

    public void Search(string searchTerm)
    {
      #region Search Model
      int totalCount;
      this._searchResults = GetSearchResult(searchTerm, out totalCount);
      foreach (Teaser teaser in _searchResults)
      {
        teaser.IsInUserCollection = Application.Current.UserCollection.TeaserIsInCollection(teaser, State);
      }
      // The last argument is true when the server reports at least MAX_SEARCH_ITEMS hits; for
      // example, totalCount 50 gives true and 49 gives false. SearchResults returns the array just
      // stored without searching again.
      this.Pager = new TeaserPager(this.SearchResults, 5, 0, this.State, "", false,(totalCount>=MAX_SEARCH_ITEMS));

      // Only a first batch of 25 is fetched. With totalCount 40, for example, GetAdditionalTeasers
      // is queued under its name through DeferredQueuer with a delay argument of 1000.
      if (totalCount > 25)
      {
        DeferredQueuer.Queue("GetAdditionalTeasers", new DeferredHandler(this.GetAdditionalTeasers), 1000);
      }
      Application.Current.GlobalSearchTerm = searchTerm;
      #endregion
    }

    public void GetAdditionalTeasers(object notused)
    {
      int totalCount;
      // Same call as the first fetch, but with 25 in place of 0 as the second number. It uses the
      // SearchTerm that GetSearchResult stored, so it must run after a non-empty search.
      Teaser[] searchTeasers = Navigation.GetSearchResults(this.SearchTerm, 25, 25, this.State,out totalCount);

      foreach (Teaser teaser in searchTeasers)
      {
        teaser.IsInUserCollection = Application.Current.UserCollection.TeaserIsInCollection(teaser, State);
      }

      // New teasers are flagged above and then appended to the current results, and the pager is
      // rebuilt over the merged array.
      this._searchResults = AddTeasers(this.SearchResults, searchTeasers);
      this.Pager = new TeaserPager(this.SearchResults, 5, 0, this.State, "", false,(totalCount>=MAX_SEARCH_ITEMS));
    }

    private Teaser[] GetSearchResult(string searchTerm, out int totalCount)
    {
      totalCount = 0;
      // An empty term makes no request and leaves SearchTerm unchanged. It shows the hint text and
      // yields an empty array with totalCount 0.
      if (searchTerm == "")
      {
        this.SearchCountLabel = this.ResourceManager.Titel_Suche_Hinweis;
        return new Teaser[0];
      }
      else
      {
        SearchTerm = searchTerm;
        Application.Current.GlobalSearchTerm = searchTerm;
        Teaser[] searchTeasers = Navigation.GetSearchResults(searchTerm, 25, 0,this.State, out totalCount);
        // Backslashes are escaped before braces so that the backslashes added for braces are not
        // doubled; for example, a{b becomes a\{b inside the RTF label.
        string rtfSearchTerm = searchTerm.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
        // The branch depends on how many teasers came back, but the plural label shows totalCount,
        // so 25 returned out of 40 found reads 40.
        if (searchTeasers.Length > 1)
        {
          // In the RTF label, \cf1 selects the first colour table entry for the term and the
          // count, and \cf2 selects the grey entry for the rest. The placeholders %(SUCHBEGRIFF)
          // and %(ANZAHL) in the resource text are replaced.
          this.SearchCountLabel = "{\\rtf1" +
                            "{\\colortbl ;\\red250\\green125\\blue25;\\red153\\green153\\blue153;} " +
                            this.ResourceManager.Titel_Suche_Ergebnisse.Replace("%(SUCHBEGRIFF)", "\"\\cf1 " + rtfSearchTerm + "\\cf2\"").Replace("%(ANZAHL)", "\\cf1 " + totalCount.ToString() + " \\cf2") + "}";
        }
        else if (searchTeasers.Length == 1)
        {
          // A single hit uses the singular text, which only takes the search term.
          this.SearchCountLabel = "{\\rtf1" +
                            "{\\colortbl ;\\red250\\green125\\blue25;\\red153\\green153\\blue153;} " +
                            this.ResourceManager.Titel_Suche_Ergebnis.Replace("%(SUCHBEGRIFF)", "\"\\cf1 " + rtfSearchTerm + "\\cf2\"") + "}";
        }
        else
        {
          this.SearchCountLabel = this.ResourceManager.Titel_Keine_Beitraege;
        }
        return searchTeasers;
      }
    }
    #region Sorting
    /// <summary>
    /// _searchResults must already be loaded. With ascending true, the current order is only
    /// reversed, so a second click after a sort by option yields the descending order.
    /// </summary>
    public void Sort(bool ascending, SearchListColumn column)
    {
      List<Teaser> teasers = new List<Teaser>();
      for (int i = 0; i < _searchResults.Length; i++)
      {
        teasers.Add(_searchResults[i]);
      }
      if (ascending)
      {
        teasers.Reverse();
        _searchResults = teasers.ToArray();
      }
      else
      {
        // Sorts ascending by the current SortOption, and any other option falls back to channel
        // title. For Merkliste, false sorts before true, so teasers not in the collection come
        // first.
        teasers.Sort(delegate(Teaser b1, Teaser b2)
                     {
                       if (this.SortOption == SortOption.Date)
                       {
                         return b1.AirtimeDateTime.CompareTo(b2.AirtimeDateTime);
                       }
                       else if (this.SortOption == SortOption.Channel)
                       {
                         return b1.ChannelTitle.CompareTo(b2.ChannelTitle);
                       }
                       else if (this.SortOption == SortOption.Length)
                       {
                         return b1.SearchLength.CompareTo(b2.SearchLength);
                       }
                       else if (this.SortOption == SortOption.Title)
                       {
                         return b1.Title.CompareTo(b2.Title);
                       }
                       else if (this.SortOption == SortOption.Merkliste)
                       {
                         return b1.IsInUserCollection.CompareTo(b2.IsInUserCollection);
                       }
                       return b1.ChannelTitle.CompareTo(b2.ChannelTitle);
                     }
          );
        _searchResults = teasers.ToArray();
      }
      ClearStates(column);

      // Pager on the right is still the old pager, so its search flag carries over to the new one.
      this.Pager = new TeaserPager(this.SearchResults, 5, 0, this.State, "", false,Pager.IsSearchResultPager);
      // Raises a change for each column property and then runs the OnSorting command for its
      // listeners.
      this.FirePropertyChanged("Column1");
      this.FirePropertyChanged("Column2");
      this.FirePropertyChanged("Column3");
      this.FirePropertyChanged("Column4");
      this.FirePropertyChanged("Column5");
      this.OnSorting.Invoke();
    }

    private void ClearStates(SearchListColumn column)
    {
      // Reads the column fields directly, so all five columns must have been created through their
      // getters first. The column whose option is current gets the clicked column's state (2 or
      // -1), and the others get 0.
      this._column1.State = (this.SortOption == SortOption.Date) ? column.State : 0;
      this._column2.State = (this.SortOption == SortOption.Channel) ? column.State : 0;
      this._column3.State = (this.SortOption == SortOption.Title) ? column.State : 0;
      this._column4.State = (this.SortOption == SortOption.Length) ? column.State : 0;
      this._column5.State = (this.SortOption == SortOption.Merkliste) ? column.State : 0;
    }
    #endregion

    private bool _searchOnLoading;
    private string _searchTerm;

    public bool SearchOnLoading
    {
      get
      {
        return _searchOnLoading;
      }
      set
      {
        this._searchOnLoading = value;
      }
    }

    public string SearchTerm
    {
      get
      {
        return _searchTerm;
      }
      set
      {
        this._searchTerm = value;
        this.FirePropertyChanged("SearchTerm");
      }
    }

    private SearchListColumn _column1;
    public SearchListColumn Column1
    {
      get
      {
        if (this._column1 == null)
        {
          // Created on first read with State 0, so its first click sorts by its option. Column2 to
          // Column5 follow the same pattern with their own caption and option.
          this._column1 = new SearchListColumn(this);
          this._column1.Parent = this;
          this._column1.State = 0;
          this._column1.Caption = this.ResourceManager.Titel_Suche_Head1;
          this._column1.Option = SortOption.Date;
        }
        return this._column1;
      }
    }

    private SearchListColumn _column2;
    public SearchListColumn Column2
    {
      get
      {
        if (this._column2 == null)
        {
          this._column2 = new SearchListColumn(this);
          this._column2.Parent = this;
          this._column2.State = 0;
          this._column2.Caption = this.ResourceManager.Titel_Suche_Head2;
          this._column2.Option = SortOption.Channel;
        }
        return this._column2;
      }
    }

    private SearchListColumn _column3;
    public SearchListColumn Column3
    {
      get
      {
        if (this._column3 == null)
        {
          this._column3 = new SearchListColumn(this);
          this._column3.Parent = this;
          this._column3.State = 0;
          this._column3.Caption = this.ResourceManager.Titel_Suche_Head3;
          this._column3.Option = SortOption.Title;
        }
        return this._column3;
      }
    }

    private SearchListColumn _column4;
    public SearchListColumn Column4
    {
      get
      {
        if (this._column4 == null)
        {
          this._column4 = new SearchListColumn(this);
          this._column4.Parent = this;
          this._column4.State = 0;
          this._column4.Caption = this.ResourceManager.Titel_Suche_Head5;
          this._column4.Option = SortOption.Length;
        }
        return this._column4;
      }
    }

    private SearchListColumn _column5;
    public SearchListColumn Column5
    {
      get
      {
        if (this._column5 == null)
        {
          this._column5 = new SearchListColumn(this);
          this._column5.Parent = this;
          this._column5.State = 0;
          this._column5.Caption = this.ResourceManager.Titel_Suche_Head7;
          this._column5.Option = SortOption.Merkliste;
        }
        return this._column5;
      }
    }

    private Teaser[] _searchResults;

    /// <summary>
    /// Threshold for the last pager argument in Search and GetAdditionalTeasers.
    /// </summary>
    public const int MAX_SEARCH_ITEMS = 50;

    public Teaser[] SearchResults
    {
      get
      {
        // On the first read, SearchOnLoading searches with the model's own term and publishes it
        // globally. Otherwise a non-empty global term is adopted and searched, and failing that
        // the list stays empty.
        if (this._searchResults == null)
        {
          if (this.SearchOnLoading)
          {
            int totalCount;
            this._searchResults = GetSearchResult(this.SearchTerm, out totalCount);
            // Queues the fetch of the next batch as Search does; the global term is not set here
            // because GetSearchResult already did so for a non-empty term.
            if (totalCount > 25)
            {
              DeferredQueuer.Queue("GetAdditionalTeasers", new DeferredHandler(this.GetAdditionalTeasers), 1000);
            }
            Application.Current.GlobalSearchTerm = this.SearchTerm;
          }
          else if (Application.Current.GlobalSearchTerm != null && Application.Current.GlobalSearchTerm != "")
          {
            this.SearchTerm = Application.Current.GlobalSearchTerm;
            int totalCount;
            this._searchResults = GetSearchResult(this.SearchTerm, out totalCount);
            if (totalCount > 25)
            {
              DeferredQueuer.Queue("GetAdditionalTeasers", new DeferredHandler(this.GetAdditionalTeasers), 1000);
            }
          }
          else
          {
            this._searchResults = new Teaser[0];
          }
        }
        return this._searchResults;
      }
      set
      {
        // Setting the array raises no change and does not rebuild the pager.
        this._searchResults = value;
      }
    }
  }
}
