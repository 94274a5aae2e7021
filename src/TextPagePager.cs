/*
 * Pages an array of text objects for display. CurrentPage and PagerSize pick one slice of
 * TextObjects, and NumberOfPages reports how many slices there are, up to the base class's limit.
 */
using System;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class TextPagePager : BasePager
    {
        TextObject[] _textObjects;

        public TextPagePager(TextObject[] textObjects, int pagerSize, int currentPage, NavigationState state) : base()
        {
            TextObjects = textObjects;
            PagerSize = pagerSize;
            CurrentPage = currentPage;
            ShowTextObjects = true;
            State = state;
        }


        public TextObject[] TextObjects
        {
            get { return _textObjects; }
            set { _textObjects = value; }
        }
        
        
        /// <summary>
        /// Returns a full page while enough objects remain, otherwise the remainder: 23 objects
        /// with PagerSize 10 on page 2 give 3 objects, indexes 20 to 22. A new array is built on
        /// every read.
        /// </summary>
        public TextObject[] TextObjectsToShow
        {
            get {
                TextObject[] textObjects;
                if (TextObjects.Length >= (CurrentPage + 1) * PagerSize)
                {
                    textObjects = new TextObject[PagerSize];
                }
                else
                {
                    textObjects = new TextObject[TextObjects.Length - CurrentPage * PagerSize];
                    
                }
                for (int i = 0; i < textObjects.Length; i++)
                {
                    textObjects[i] = TextObjects[CurrentPage * PagerSize + i];
                }

              

                return textObjects;
            }
        }

        /// <summary>
        /// Gets the number of pages to be shown.
        /// </summary>
        public override double NumberOfPages
        {
            get {
                // Rounds up so a partial last page counts: 23 objects at 10 per page give 3 pages.
                double num_pages = Math.Ceiling((double)TextObjects.Length / (double)PagerSize);

                // The reported count never exceeds MAX_PAGER_LENGTH.
                if (num_pages > MAX_PAGER_LENGTH)
                {
                    num_pages = MAX_PAGER_LENGTH;
                }
                
                return num_pages;
            }
        }

      
    }
}
