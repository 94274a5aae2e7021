/*
 * Shows the broadcasts of the last eight days, one tab per day from seven days ago to today. Tabs
 * and QueryDates are built in the same order, so a tab index picks the matching day query: index 0
 * is seven days ago and index 7 is today. ChangeTab fetches that day's teasers, sorts them, and
 * replaces CurrentChoice and Pager together so both views show the same list. Before any tab
 * change, Pager and CurrentChoice each fetch index 0 on their own first read.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;
using System.Globalization;
using LandeRa.Code.GlobalDefinitions;
namespace LandeRa.Code
{
    public class MissedProgramModel : BasePageModel
    {

   
        public MissedProgramModel()
        {

        }


        private TeaserPager _pager;
        public TeaserPager Pager
        {
            get
            {
                if (_pager == null)
                {

                    _pager = new TeaserPager(GetDayTeasers(0), 4, 0, State, "",false,false);
                }
                return _pager;
            }
            set
            {
                _pager = value;
                FirePropertyChanged("Pager");
            }
        }


        private Choice _currentChoice;
        public Choice CurrentChoice
        {
            get
            {
                // A Choice over the day-0 teasers, fetched separately from the ones the pager
                // holds.
                if (_currentChoice == null)
                    _currentChoice = new Choice(this, "", GetDayTeasers(0));
                return _currentChoice;
            }

            set
            {
                _currentChoice = value;
                FirePropertyChanged("CurrentChoice");
            }
        }

        public Teaser[] GetDayTeasers(int index)
        {
          // The index must be 0 to 7 to match QueryDates; any other value throws from the list
          // indexer.
          Teaser[] teasers= Navigation.GetSendungVerpasstTeasers(25, 0, QueryDates[index],State);
          return SortTeasersByTime(teasers);
         
        }


        /// <summary>
        /// Copies the array into a list and sorts it. Teasers with different Member values are
        /// ordered by string comparison of Member. Within the same Member, "abends" entries run
        /// earliest airtime first and all others run latest first. Example: two "abends" teasers at
        /// 20:00 and 21:15 keep 20:00 first, while two other same-Member teasers at 09:00 and 11:00
        /// come out 11:00 then 09:00.
        /// </summary>
        Teaser[] SortTeasersByTime(Teaser[] teasers)
        {
            List<Teaser> ts = new List<Teaser>();
            ts.AddRange(teasers);
            ts.Sort((t1, t2) =>
            {
                // Zeitbezeichnung gleich
                if (t1.Member == t2.Member)
                {
                    if (t1.Member == "abends")
                    {
                        return t1.AirtimeDateTime.CompareTo(t2.AirtimeDateTime);
                    }
                    else
                        return t1.AirtimeDateTime.CompareTo(t2.AirtimeDateTime) * -1;
                }
                else
                    return t1.Member.CompareTo(t2.Member);


            }
                );
            return ts.ToArray();
        }



        private Choice _tabs;
        public Choice Tabs
        {
            get
            {
                if (_tabs == null)
                {
                    _tabs = new Choice();

                    // Taken once so every label is computed from the same moment.
                    DateTime now = DateTime.Now;

                    Command c7 = new Command(this);
                    // RTF label with the German abbreviated weekday in bold, followed by the date
                    // as dd.MM.yy; the last two days use plain words instead.
                    c7.Description = @"{\rtf1{}\b " + now.AddDays(-7).ToString("ddd", new CultureInfo("DE-de").DateTimeFormat) + @" \b0 " + now.AddDays(-7).ToString("dd.MM.yy", new CultureInfo("DE-de").DateTimeFormat) + " }";

                    Command c6 = new Command(this);
                    c6.Description = @"{\rtf1{}\b " + now.AddDays(-6).ToString("ddd", new CultureInfo("DE-de").DateTimeFormat) + @" \b0 " + now.AddDays(-6).ToString("dd.MM.yy", new CultureInfo("DE-de").DateTimeFormat) + " }";

                    Command c5 = new Command(this);
                    c5.Description = @"{\rtf1{}\b " + now.AddDays(-5).ToString("ddd", new CultureInfo("DE-de").DateTimeFormat) + @" \b0 " + now.AddDays(-5).ToString("dd.MM.yy", new CultureInfo("DE-de").DateTimeFormat) + " }";

                    Command c4 = new Command(this);
                    c4.Description = @"{\rtf1{}\b " + now.AddDays(-4).ToString("ddd", new CultureInfo("DE-de").DateTimeFormat) + @" \b0 " + now.AddDays(-4).ToString("dd.MM.yy", new CultureInfo("DE-de").DateTimeFormat) + " }";

                    Command c3 = new Command(this);
                    c3.Description = @"{\rtf1{}\b " + now.AddDays(-3).ToString("ddd", new CultureInfo("DE-de").DateTimeFormat) + @" \b0 " + now.AddDays(-3).ToString("dd.MM.yy", new CultureInfo("DE-de").DateTimeFormat) + " }";

                    Command c2 = new Command(this);
                    c2.Description = @"{\rtf1{}\b " + now.AddDays(-2).ToString("ddd", new CultureInfo("DE-de").DateTimeFormat) + @" \b0 " + now.AddDays(-2).ToString("dd.MM.yy", new CultureInfo("DE-de").DateTimeFormat) + " }";

                    Command c1 = new Command(this);
                    c1.Description = "Gestern";

                    Command c0 = new Command(this);
                    c0.Description = "Heute";

                    // Oldest day first, the same order as QueryDates, so a tab index matches the
                    // QueryDates index used by ChangeTab.
                    _tabs.Options = new Command[] { c7, c6, c5, c4, c3, c2, c1, c0 };

                }
                return _tabs;
            }
            set { _tabs = value; }
        }

        public void ChangeTab(int tabIndex, int pagerOffset)
        {
            // A new fetch on every tab change; nothing is cached per day.
            Teaser[] ts = GetDayTeasers(tabIndex);
            CurrentChoice = new Choice(this, "", ts);
            Pager = new TeaserPager(ts, 4, 0, State, "",false, false);
        }


        public List<String> _queryDates;
        public List<String> QueryDates
        {
            get
            {
                if (_queryDates == null)
                {
                    _queryDates = new List<string>();
                    // Start and end date are the same day, so each query covers one day; ddMMyy
                    // gives six digits with no separators. The list is built on first read and
                    // kept, so the days stay fixed relative to that moment.
                    _queryDates.Add("startdate=" + DateTime.Now.AddDays(-7).ToString("ddMMyy") + "&enddate=" + DateTime.Now.AddDays(-7).ToString("ddMMyy"));
                    _queryDates.Add("startdate=" + DateTime.Now.AddDays(-6).ToString("ddMMyy") + "&enddate=" + DateTime.Now.AddDays(-6).ToString("ddMMyy"));
                    _queryDates.Add("startdate=" + DateTime.Now.AddDays(-5).ToString("ddMMyy") + "&enddate=" + DateTime.Now.AddDays(-5).ToString("ddMMyy"));
                    _queryDates.Add("startdate=" + DateTime.Now.AddDays(-4).ToString("ddMMyy") + "&enddate=" + DateTime.Now.AddDays(-4).ToString("ddMMyy"));
                    _queryDates.Add("startdate=" + DateTime.Now.AddDays(-3).ToString("ddMMyy") + "&enddate=" + DateTime.Now.AddDays(-3).ToString("ddMMyy"));
                    _queryDates.Add("startdate=" + DateTime.Now.AddDays(-2).ToString("ddMMyy") + "&enddate=" + DateTime.Now.AddDays(-2).ToString("ddMMyy"));
                    _queryDates.Add("startdate=" + DateTime.Now.AddDays(-1).ToString("ddMMyy") + "&enddate=" + DateTime.Now.AddDays(-1).ToString("ddMMyy"));
                    _queryDates.Add("startdate=" + DateTime.Now.ToString("ddMMyy") + "&enddate=" + DateTime.Now.ToString("ddMMyy"));

                }

                return _queryDates;
            }
        }

    }
}
