/*
 * Holds a person's name, gender and birth date parts, and derives labels for gender, birth date
 * and age from them.
 */
using Common;
using Newtonsoft.Json;
using AppResource;
using System;

namespace RemoteDto
{
    [Serializable]
    public class PersonDto : TrackableDto
    {


        public string FirstName { get; set; }

        public string LastName { get; set; }
        

        public string FullName { get; set; }

        public Gender Gender { get; set; }

        public int BirthDay { get; set; }

        public int BirthMonth { get; set; }

        public int BirthYear { get; set; }

        public string Title { get; set; }


        /// <summary>
        /// Any Gender value other than Female gives the male label.
        /// </summary>
        [JsonIgnore]
        public string GenderLabel
        {
            get {
                if (!Gender.Equals(Gender.Female))
                {
                    return SchedulerResource.C_Gender_M;
                }
                else
                {
                    return SchedulerResource.C_Gender_F;
                }
            }
        }


        /// <summary>
        /// Each part that is zero or less shows as "-", so an unknown year still lets a known month
        /// and day be shown.
        /// </summary>
        [JsonIgnore]
        public string BirthDateLabel
        {
            get
            {
                string y = BirthYear <= 0 ? "-" : BirthYear.ToString();
                string m = BirthMonth <= 0 ? "-" : BirthMonth.ToString();
                string d = BirthDay <= 0 ? "-" : BirthDay.ToString();

                return string.Format("{0}年{1}月{2}日",y,m,d);
            }
        }

        /// <summary>
        /// Subtracts only years, so BirthMonth and BirthDay are not used; the result is unknown
        /// when BirthYear is zero or less.
        /// </summary>
        [JsonIgnore]
        public string Age
        {
            get
            {
                if(BirthYear <= 0)
                {
                    return SchedulerResource.C_UNKNOWN;
                }else
                {
                    return (DateTime.Now.Year -BirthYear).ToString();
                }
            }
        }


    }
}
