using System;
using System.Collections.Generic;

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
                    // The divisor is a fixed 30, not PageSize. 61 items give 3 pages, and no items
                    // still gives 1 page.
                    return (int)Math.Ceiling(((double)ItemsCount) /30);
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


    }
}
