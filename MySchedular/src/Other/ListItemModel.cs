/*
 * Wraps any object as a list entry, derives the text it shows from the wrapped type, and passes
 * delete and edit actions on to whoever subscribes.
 */
using Common.Util;
using Dto;
using Dto.Treat;
using System;

namespace MySchedular.Other
{
    /// <summary>
    /// ListItemModel是个包装DTO的列表项类。
    /// </summary>
    public class ListItemModel
    {
        private Object _data;
        public Object Data { get { return _data; } set { _data = value; } }

        public String Display
        {
            get {
                if (_data == null)
                    return "";

                // Only the two treatment DTO types give a title; null shows an empty string and
                // any other type shows a fixed placeholder text.
                if (_data is TreatEstiDto)
                    return (_data as TreatEstiDto).Title;
                if (_data is TreatPrescDto)
                    return (_data as TreatPrescDto).Title;


                return "未知对象"; }
        }

        /// <summary>
        /// 删除事件
        /// </summary>
        public event EventHandler<EventArgs> DeleteEventHandler;

        public void OnDelete()
        {
            if (DeleteEventHandler != null)
            {
                // Handlers get this item as sender and null arguments; with no subscribers nothing
                // happens.
                DeleteEventHandler(this, null);
            }
        }

        public event EventHandler<EventArgs> EditEventHandler;

        public void OnEdit()
        {
            if (EditEventHandler != null)
            {
                EditEventHandler(this, null);
            }
        }
    }
}
