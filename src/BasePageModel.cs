/*
 * Base class for page models: it holds the page's channel name and navigation state and creates
 * its own ResourceManager. Each read of Navigation returns the navigation model held by the
 * running Application. The protected helpers reshape teaser arrays: one splits off the first
 * teaser as the page's main teaser, one joins two arrays, and one moves a live teaser forward.
 * Track sends two tracking requests in order on a new background thread.
 */
using System;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class BasePageModel : ModelItem
    {

        private string _nameOfTheChannel;

        public ResourceManager ResourceManager;

        /// <summary>
        /// Contains the name of the selected channel in the current page, if any.
        /// </summary>
        public String NameOfTheChannel
        {
            get
            {
                return _nameOfTheChannel;
            }
            set
            {
                _nameOfTheChannel = value;
            }
        }

        private NavigationState _state;

        /// <summary>
        /// Contains the current state of the navigation.
        /// </summary>
        public NavigationState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }


        /// <summary>
        /// Get the navigation element that was stored in the Application instance.
        /// </summary>
        public NavigationModel Navigation
        {
            // Nothing is stored here; each read fetches the model from Application.Current.
            get { return Application.Current.Navigation; }
        }

        public BasePageModel()
        {
            this.ResourceManager = new ResourceManager();
        }


        /// <summary>
        /// Returns original minus its first element and hands that first element out as the main
        /// teaser. That element is the same object as in original, and it is changed in place.
        /// Example: 4 teasers give out original[0] and return original[1..3] as a new 3-element
        /// array. For empty input the result is an empty array and the out value is a new Teaser,
        /// never null. The channel name is only copied when NameOfTheChannel is set.
        /// </summary>
        protected Teaser[] SetPageMainTeaser(Teaser[] original, out Teaser mainPageTeaser)
        {
            Teaser[] teasers = new Teaser[0];
            mainPageTeaser = new Teaser();


            if (original.Length > 0)
            {
                // 1 die alten teasers kopieren minus ersten do not copy interesting for playlist
                teasers = new Teaser[original.Length - 1];


                mainPageTeaser = original[0];
                mainPageTeaser.TeaserListChoiceType = TeaserListChoiceType.MainTeaser;
                if (NameOfTheChannel != null)
                {
                    mainPageTeaser.NameOfTheChannel = NameOfTheChannel;
                }
                for (Int32 i = 1; i < original.Length; i++)
                {
                    teasers[i - 1] = original[i];
                }
            }
            return teasers;
        }

        /// <summary>
        /// Returns a new array with oldTeasers first and then newTeasers, so 2 old and 3 new give
        /// 5, with the new ones at indexes 2 to 4. When newTeasers is null, the oldTeasers
        /// reference itself is returned.
        /// </summary>
        protected Teaser[] AddTeasers(Teaser[] oldTeasers, Teaser[] newTeasers)
        {
            Teaser[] teasers = oldTeasers;
            if (newTeasers != null)
            {
                teasers = new Teaser[oldTeasers.Length + newTeasers.Length];

                int oldLength = oldTeasers.Length;
                for (int i = 0; i < oldLength; i++)
                {
                    teasers[i] = oldTeasers[i];
                }
                for (int i = 0; i < newTeasers.Length; i++)
                {
                    teasers[oldLength + i] = newTeasers[i];
                }
            }
            return teasers;
        }


        /// <summary>
        /// Swaps the first live teaser with the first non-live teaser, in place, and returns the
        /// same array. A live teaser at index 1 or later means index 0 is non-live, so normalIndex
        /// is 0 and the live teaser moves to the front. Example: [N, N, L] becomes [L, N, N]. If
        /// index 0 is already live, or no teaser is live, nothing moves.
        /// </summary>
        protected Teaser[] SortLiveTeaserToBeginning(Teaser[] list)
        {
            if (list.Length > 0)
            {
                Int32 index = 0;
                Int32 liveIndex = 0;
                Int32 normalIndex = -1;
                Boolean liveFound = false;
                Boolean normalFound = false;

                foreach (Teaser teaser in list)
                {
                    if (teaser.IsLiveVideo)
                    {
                        if (liveFound == false)
                        {
                            liveIndex = index;
                        }
                        liveFound = true;
                    }
                    else
                    {
                        if (normalFound == false)
                        {
                            normalIndex = index;
                        }
                        normalFound = true;
                    }
                    // The scan stops as soon as both a live teaser and a non-live teaser have been
                    // found.
                    if (liveFound == true && normalIndex > -1)
                    {
                        break;
                    }

                    index++;
                }

                if (liveFound == true)
                {
                    if (liveIndex == 1)
                    {
                        if (normalFound == true)
                        {
                            Teaser normalTeaser = list[normalIndex];
                            Teaser liveTeaser = list[liveIndex];
                            list[normalIndex] = liveTeaser;
                            list[liveIndex] = normalTeaser;
                        }
                    }

                    if (liveIndex > 1)
                    {
                        if (normalFound == true)
                        {
                            Teaser normalTeaser = list[normalIndex];
                            Teaser liveTeaser = list[liveIndex];
                            list[normalIndex] = liveTeaser;
                            list[liveIndex] = normalTeaser;
                        }
                    }
                }
            }
            return list;
        }

        public string GetKeyValue(string key)
        {
            return ConfigurationHelper.GetDictionaryKeyValue(key);
        }

        /// <summary>
        /// Get IVW links from a service and display them.
        /// </summary>
        /// <param name="requestIVWCountURL"></param>
        /// <param name="requestIVWFamilyURL"></param>
        public void Track(String requestIVWCountURL, String requestIVWFamilyURL)
        {
            // execute web requests in another thred
            System.Threading.Thread thread = new System.Threading.Thread(TrackAndLog);
            string[] parameters = new string[2];
            parameters[0] = requestIVWCountURL;
            parameters[1] = requestIVWFamilyURL;
            // Track returns at once. The worker gets the two URLs in one array and reads them back
            // by index 0 and index 1.
            thread.Start(parameters);
        }

        /// <summary>
        /// Runs on the worker thread and makes the count request first, then the family request.
        /// </summary>
        private static void TrackAndLog(object obj)
        {
            string[] trackIVWString = obj as string[];
            Application.Current.RestAgent.IVWTracking(trackIVWString[0]);
            Application.Current.RestAgent.IVWTracking(trackIVWString[1]);
        }


    }
}
