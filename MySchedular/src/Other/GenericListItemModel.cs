/*
 * Base for list rows that hold a light item (Item) and show a fuller object (Data) loaded from it.
 * Setting Item starts a background thread that first checks the shared object cache. On a miss it
 * calls the subclass's LoadItemById and caches the result. The result is then handed to the UI
 * thread, where assigning Data raises change notices for the bound properties.
 */
using System;
using Caliburn.Micro;
using RemoteAppEvent.Event;
using RemoteDto;
using RemoteAppEvent.Result;
using System.Threading;
using Microsoft.Extensions.Caching.Memory;
using Common;
using System.Windows;
using AppResource;
using MySchedular.Util;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Common.Util;
using System.Collections.Generic;

namespace MySchedular.Other
{
    public abstract class GenericListItemModel<I,T> : PropertyChangedBase where I : IdentifiableDto where T : IdentifiableDto
    {
        public T _data;

        /// <summary>
        /// Called after every Data assignment so subclasses can raise notices for their own
        /// Data-derived properties.
        /// </summary>
        public abstract void NotifyOther();
        public abstract String Display { get; }
        public abstract String IconColorStr { get; }
        /// <summary>
        /// When set, the next Item assignment drops that Id from the cache and reloads; the flag
        /// resets itself once that load starts.
        /// </summary>
        public bool ForceLoad { get; set; }
        public T Data
        {
            get
            {
                return _data;
            }
            // Each assignment raises notices for Data, Display and IconColor, then calls
            // NotifyOther.
            internal set
            {
                _data = value;
                NotifyOfPropertyChange(() => Data);
                NotifyOfPropertyChange(() => Display);
                NotifyOfPropertyChange(() => IconColor);
                NotifyOther();
            }
        }

        /// <summary>
        /// Binding-facing alias of IconColorStr; the Data setter raises its notice under this name.
        /// </summary>
        public String IconColor
        {
            get
            {
                return IconColorStr;
            }
        }

        public static String GREEN = "#FF30AE00";
        public static String YELLOW = "#FFF0AF09";
        public static String GREY = "#FFDDDDDD";

        private I _item;
        public I Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                if (ForceLoad && _item != null)
                {
                    AppContext.Instance.ObjectCache.Remove(_item.Id);
                }
                // Without ForceLoad, existing Data is kept and reassigned only to re-raise its
                // notices, even if the new Item differs.
                if (!ForceLoad && Data != null)
                {
                    Data = _data;
                }
                else
                {
                    ForceLoad = false;
                    if (_item != null)
                    {
                        I loadItem = _item;
                        Thread refresher = new Thread(() =>
                        {
                            try
                            {

                                T ld = default(T);
                                object tld = null;
                                AppContext.Instance.ObjectCache.TryGetValue(loadItem.Id, out tld);
                                if (tld != null)
                                {
                                    ld = (T)tld;
                                }
                                if (ld == null)
                                {
                                    // On a cache miss, the thread waits a random 10–119 ms before
                                    // loading.
                                    Thread.Sleep(new Random().Next(10, 120));
                                    ld = LoadItemById(loadItem);
                                    if (ld != null)
                                    {
                                        // The entry is committed when disposed at the end of the
                                        // using block. It is keyed by the loaded object's Id and
                                        // expires 30 minutes from now.
                                        using (var cssEntry = AppContext.Instance.ObjectCache.CreateEntry(ld.Id))
                                        {
                                            cssEntry.Value = ld;
                                            cssEntry.AbsoluteExpiration = DateTime.UtcNow.AddMinutes(30);
                                        }
                                    }
                                }
                                // Data is set on the UI thread, and only if Item has not been
                                // replaced since this load began. A null load result still sets
                                // Data to null.
                                Application.Current.Dispatcher.Invoke(
                                () =>
                                {
                                    if (ReferenceEquals(loadItem, _item))
                                    {
                                        Data = ld;
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                // Any failure, including an exception thrown by LoadItemById, is
                                // logged as a warning and leaves Data unchanged.
                                AppUtil.Log(LogLevel.Warn, ex.Message, "GenericListItemModel");
                            }
                        });
                        refresher.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Called on the background thread, and only when the cache holds nothing under the item's
        /// Id.
        /// </summary>
        public abstract T LoadItemById(I item);
    }

}
