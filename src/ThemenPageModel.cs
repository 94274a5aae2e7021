/*
 * Backs the topics page. The first read of Themen fetches 25 teasers and schedules a deferred
 * call, which invokes FirstLoaded to fetch 55 more from offset 25 and append them. The pager is
 * built lazily over Themen with 8 teasers per page. After the append it is replaced, so the page
 * rebinds to the longer list.
 */
using System;
using System.Collections.Generic;

using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class ThemenPageModel : BasePageModel
    {
        #region Properties

        private Command _firstLoaded;
        public Command FirstLoaded
        {
            get { return _firstLoaded; }
            set { _firstLoaded = value; }
        }


        private TeaserPager _pager;
        public TeaserPager Pager
        {
            get
            {
                // Reading Themen here is what starts the initial load and the deferred follow-up
                // when nothing has been loaded yet.
                if (_pager == null)
                    _pager = new TeaserPager(Themen, 8, 0, State, "", false, false);

                return _pager;
            }
            set
            {
                _pager = value;
                // Raising the notification lets the page rebind when the constructor's handler
                // swaps in a pager over the extended list.
                FirePropertyChanged("Pager");
            }
        }


        private Teaser[] _themen;
        public Teaser[] Themen
        {
            get
            {
                if (_themen == null)
                {
                    _themen = Navigation.GetThemen(25, 0, State);
                    // This is queued only on the first load, because _themen is no longer null
                    // afterwards.
                    DeferredQueuer.Queue("GetAdditionalTeasers", GetAdditionalTeasers, 1000);
                }

                return _themen;
            }
            set
            {
                _themen = value;
            }
        }

        #endregion

        #region Constructor

        public ThemenPageModel()
            : base()
        {
            // Create new instance of 'firstLoaded'
            FirstLoaded = new Command(this);

            // Bind an anonymous method to the 'Invoked'-event, 
            // which is called by invoking 'firstLoaded', see: GetAdditionalTeasers
            FirstLoaded.Invoked +=
                delegate(object s, EventArgs o)
                {
                    // Get missing items that we couldn't load previoulsy due to 
                    // use of the prioritized worker thread
                    Themen = AddTeasers(Themen, Navigation.GetThemen(55, 25, State));

                    // Update pager
                    Pager = new TeaserPager(Themen, 8, 0, State, "", false, false);
                };
        }

        #endregion

        #region Events

        public void GetAdditionalTeasers(Object notused)
        {
            FirstLoaded.Invoke();
        }

        #endregion
    }
}
