using System;
using System.Collections.Generic;
using System.Linq;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Common.Util;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// The calendar's columns, which are the staff (resources), with the working hours each
    /// holds: find, list in display order, save, reorder, and the staff free for a time slot.
    /// This version keeps one store, so VenderId selects nothing.
    /// </summary>
    public class ColumnEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IResourceService resourceService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            ColumnEvent e = Event as ColumnEvent;
            ColumnEventResult result = new ColumnEventResult(EventResult.Result);

            if (Event.getName().Equals(ColumnEvent.Find))
            {
                result.Dto = resourceService.findResourceById(e.Id);
            }

            // The screens read both lists: the staff with their hours, and the same staff as
            // list items, both in display order.
            if (Event.getName().Equals(ColumnEvent.FindAllByVenderId))
            {
                result.Dtos = resourceService.getAllResources();
                result.Items = result.Dtos.Select(d => d.TranslateTo<ResourceItem>()).ToList();
            }

            // The staff who take appointments, for the calendar's search.
            if (Event.getName().Equals(ColumnEvent.FindUsingAppt))
            {
                result.ResourceDic = resourceService.getActiveResources().ToDictionary(d => d.Id, d => d.Display);
            }

            // Active staff, each flagged when busy or off duty in the slot.
            if (Event.getName().Equals(ColumnEvent.FindAvailForAppt))
            {
                result.Dtos = resourceService.getActiveResources(e.ApptStart, e.ApptEnd);
            }

            // The ids come comma-joined, primary first; unknown ids are left out.
            if (Event.getName().Equals(ColumnEvent.FindItemsByIds))
            {
                result.Dtos = new List<ResourceInfoDto>();
                foreach (string id in e.ItemIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    ResourceInfoDto d = resourceService.findResourceById(id.Trim());
                    if (d != null)
                    {
                        result.Dtos.Add(d);
                    }
                }
            }

            if (Event.getName().Equals(ColumnEvent.FindTitles))
            {
                result.Titles = resourceService.getTitles();
            }

            // Saves the staff member, new or stored, then replaces the working hours with the
            // ones sent, when sent.
            if (Event.getName().Equals(ColumnEvent.Merge))
            {
                if (resourceService.findResourceById(e.Item.Id) == null)
                {
                    resourceService.createResource(e.Item);
                }
                else
                {
                    resourceService.updateResource(e.Item);
                }
                if (e.TimeSpans != null)
                {
                    resourceService.deleteWorkingHours(e.Item.Id);
                    foreach (TimeSpanInfoDto ts in e.TimeSpans)
                    {
                        ts.ResourceId = e.Item.Id;
                        resourceService.addWorkingHour(ts);
                    }
                }
            }

            if (Event.getName().Equals(ColumnEvent.MoveUp))
            {
                resourceService.MoveUpResource(e.Id);
            }

            if (Event.getName().Equals(ColumnEvent.MoveDown))
            {
                resourceService.MoveDownResource(e.Id);
            }

            return result;
        }
    }
}
