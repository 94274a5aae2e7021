/*
 * Wraps a single value of any type as a model item, so views can bind to it and be told when it
 * changes.
 */
using System;
using Microsoft.MediaCenter.UI;
using LandeRa.Code.DTO;

namespace LandeRa.Code
{
    public class ValueHolder : ModelItem
    {
        #region Properties

        private object _value;
        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        public object Value { get {
                
                return this._value;
            } set { this._value = value;
                // Raised on every assignment, even when the new value equals the old one.
                FirePropertyChanged("Value");
            } 
        }
        #endregion
        #region ModelItem
        public ValueHolder()
        {
        }
        public ValueHolder(Object initialValue)
        {
            // Assigns the field directly, so construction raises no change notification.
            this._value = initialValue;
        }

        #endregion
    }
}
