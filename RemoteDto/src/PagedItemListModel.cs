using System;
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace RemoteDto
{

    /// <summary>
    /// Paging state for a list. Current is a 1-based page number and is not serialized, while the
    /// public fields Width and PageSize are.
    /// </summary>
    [Serializable]
    public class PagedItemListModel<TDto> where TDto : class
    {
        private readonly Dictionary<String, String> _params = new Dictionary<String, String>();
        public Dictionary<String, String> Params
        {
            get { return  _params; }
        }

        public String Title { get; set; }
        [JsonIgnore]
        public int Current = 1;
        public int ItemsCount { get; set; }

        [JsonIgnore]
        public int TotalPage
        {
            get
            {
                if (ItemsCount != 0)
                {
                    // The divisor is PageSize. With the default 30, 61 items give 3 pages, and no items
                    // still gives 1 page.
                    return (int)Math.Ceiling(((double)ItemsCount) /PageSize);
                }
                return 1;

            }
        }


        /// <summary>
        /// Jump targets never pass TotalPage: on page 2 of 3, both NextOne and NextFive give 3.
        /// </summary>
        [JsonIgnore]
        public int NextOne
        {
            get
            {
                if (Current + 1 < TotalPage)
                {
                    return Current + 1;
                }
                else
                {
                    return TotalPage;
                }
            }
        }

        /// <summary>
        /// Never below 1. Unlike the other jump targets, this one is serialized.
        /// </summary>
        public int PreOne
        {
            get
            {
                if (Current - 1 > 0)
                {
                    return Current - 1;
                }
                else
                {
                    return 1;
                }

            }
        }

        [JsonIgnore]
        public int NextFive
        {
            get
            {
                if (Current + 5 < TotalPage)
                {
                    return Current + 5;
                }
                else
                {
                    return TotalPage;
                }
            }

        }
        [JsonIgnore]
        public int PreFive
        {
            get
            {
                if (Current - 5 > 1)
                {
                    return Current - 5;
                }
                else
                {
                    return 1;
                }

            }
        }




        [JsonIgnore]
        public int NextFif
        {
            get
            {
                if (Current + 15 < TotalPage)
                {
                    return Current + 15;
                }
                else
                {
                    return TotalPage;
                }
            }
        }
        [JsonIgnore]
        public int PreFif
        {
            get
            {
                if (Current - 15 > 1)
                {
                    return Current - 15;
                }
                else
                {
                    return 1;
                }

            }
        }

        [JsonIgnore]
        public int NextThirty
        {
            get
            {
                if (Current + 30 < TotalPage)
                {
                    return Current + 30;
                }
                else
                {
                    return TotalPage;
                }
            }
        }
        [JsonIgnore]
        public int PreThirty
        {
            get
            {
                if (Current - 30 > 1)
                {
                    return Current - 30;
                }
                else
                {
                    return 1;
                }

            }
        }



        public int Width = 5;
        public int PageSize = 30;


        [JsonIgnore]
        public IList<int> Window
        {
            get
            {

                List<int> targetPageIndexs = new List<int>();

                // Width 5 gives a half of 3, so Current 10 shows pages 7 to 11 and Current 1 shows
                // pages 1 to 5. The window stops at TotalPage and is empty when Width is 0 or
                // less.
                int half = (int)Math.Ceiling(Width / ((decimal)2));
                if (half <= 0)
                {
                    half = 1;
                }
                int firstIndex = Current - half;
                if (firstIndex <= 0)
                {
                    firstIndex = 1;
                }
                for (int i = 0; i < Width; i++)
                {
                    int j = firstIndex + i;
                    if (j > TotalPage)
                    {
                        break;
                    }
                    targetPageIndexs.Add(j);
                }
                return targetPageIndexs;
            }
        }


        public IList<TDto> Items { get; set; }


        #region client-side list
        private List<TDto> _totalItems;
        private String _filterStr;

        /// <summary>
        /// Every item the client holds for a list it narrows itself. Setting it, or FilterStr,
        /// rebuilds Items from it as the items that match FilterStr, in the same order. A list
        /// paged by the server leaves it null, and Items then stays as it was assigned. The list is
        /// copied on set. Not serialized.
        /// </summary>
        [JsonIgnore]
        public IList<TDto> TotalItems
        {
            get { return _totalItems; }
            set
            {
                _totalItems = value == null ? null : new List<TDto>(value);
                _applyFilter();
            }
        }

        /// <summary>
        /// The search text. An item matches when one of its public string properties, other than
        /// ids (names ending in "Id"), contains it, ignoring case; null or blank matches every
        /// item. Without TotalItems it is only kept. Not serialized.
        /// </summary>
        [JsonIgnore]
        public String FilterStr
        {
            get { return _filterStr; }
            set
            {
                _filterStr = value;
                _applyFilter();
            }
        }

        /// <summary>
        /// The number of items in TotalItems, or ItemsCount when the client holds no full list.
        /// </summary>
        [JsonIgnore]
        public int TotalCount
        {
            get
            {
                if (_totalItems != null)
                {
                    return _totalItems.Count;
                }
                return ItemsCount;
            }
        }

        /// <summary>
        /// Appends the item to TotalItems, which starts from Items when it was null, and rebuilds
        /// Items, so the item shows only if it matches FilterStr.
        /// </summary>
        public void AddItem(TDto item)
        {
            if (_totalItems == null)
            {
                _totalItems = Items == null ? new List<TDto>() : new List<TDto>(Items);
            }
            _totalItems.Add(item);
            _applyFilter();
        }

        /// <summary>
        /// Removes the item from TotalItems and Items. An IdentifiableDto is matched by Id, so a
        /// reloaded copy removes the held one; anything else by Equals. An item not held changes
        /// nothing.
        /// </summary>
        public void DeleteItem(TDto item)
        {
            if (item == null)
            {
                return;
            }
            if (_totalItems != null)
            {
                _totalItems.RemoveAll(x => _isSameItem(x, item));
                _applyFilter();
            }
            else if (Items != null && !Items.IsReadOnly)
            {
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    if (_isSameItem(Items[i], item))
                    {
                        Items.RemoveAt(i);
                    }
                }
            }
        }

        private void _applyFilter()
        {
            if (_totalItems == null)
            {
                return;
            }
            List<TDto> items = new List<TDto>();
            foreach (TDto item in _totalItems)
            {
                if (_matchesFilter(item))
                {
                    items.Add(item);
                }
            }
            Items = items;
        }

        private bool _matchesFilter(TDto item)
        {
            if (String.IsNullOrWhiteSpace(_filterStr))
            {
                return true;
            }
            if (item == null)
            {
                return false;
            }
            foreach (PropertyInfo p in item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.PropertyType != typeof(String) || !p.CanRead || p.GetIndexParameters().Length > 0
                    || p.Name.EndsWith("Id"))
                {
                    continue;
                }
                String value = p.GetValue(item) as String;
                if (value != null && value.IndexOf(_filterStr, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool _isSameItem(TDto a, TDto b)
        {
            IdentifiableDto ia = a as IdentifiableDto;
            IdentifiableDto ib = b as IdentifiableDto;
            if (ia != null && ib != null)
            {
                return ia.Id != null && ia.Id == ib.Id;
            }
            return Object.Equals(a, b);
        }
        #endregion
    }
}
