/*
 * Trackable package record with a name, a price and an optional end time.
 */
using System;

namespace RemoteDto
{
    public class AccountPackageDto : TrackableDto
    {
        public virtual DateTime? EndAt{get;set;}
        public virtual string Name{get;set;}
        public virtual decimal Price{get;set;}
    }
}
