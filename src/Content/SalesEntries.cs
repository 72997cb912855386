/*
 * Holds one sale row read from content, with display texts, icons, show counters and a time window
 * given as a unix start and a length in seconds. StartTime, Duration and EndTime turn those two
 * numbers into date values, and the icon methods build full paths from fixed prefixes.
 */
using SolleTo.Content;
using System;

namespace Content
{
	public class SalesEntries : ContentItem
	{
		public int id;
		public string title;
		public string description;
		public int minLevel;       
        public int startTime;       // unix time
        public int duration;        // seconds
        public string icon;
		public string popupIcon;

		public int startShowCount;
		public int battleoverShowCount;

		public int repeatability;       // можно ли показывать данную распродажу после покупки
		public int isImportant;         // важное отображение распродажи (или нет)

		/// <summary>
		/// Counts startTime seconds from the 1970-01-01 epoch, so 3600 gives 01:00 on that day; the
		/// DateTime is built without a kind, so its Kind is Unspecified.
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				DateTime tmp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				tmp = tmp.AddSeconds(startTime);
				return tmp;
			}
		}

		/// <summary>
		/// Start plus duration, so startTime 3600 with duration 90 ends at 01:01:30.
		/// </summary>
		public DateTime EndTime
		{
			get
			{
				return StartTime.Add(Duration);
			}
		}

		public TimeSpan Duration
		{
			get
			{
				// The seconds go into the seconds slot of the hours, minutes, seconds constructor,
				// which normalizes them, so 90 becomes 00:01:30.
				return new TimeSpan(0, 0, duration);
			}
		}

		/// <summary>
		/// Plain concatenation, so an empty icon yields just the prefix.
		/// </summary>
		public string GetFullIconPath()
		{
			return ContentKeys.GetFullSaleIconPath + icon;
		}

		public string GetFullPopupIconPath()
		{
			return ContentKeys.GetFullPopupSaleIconPath + popupIcon;
		}

		public override void Deserialize()
		{
			id = TryGetInt(ContentKeys.id);
			intKey = id;
			title = TryGetString(ContentKeys.title);
			description = TryGetString(ContentKeys.description);
			minLevel = TryGetInt(ContentKeys.min_level);
			startTime = TryGetInt(ContentKeys.start_time);
			duration = TryGetInt(ContentKeys.duration);
			icon = TryGetString(ContentKeys.icon);
			popupIcon = TryGetString(ContentKeys.popup_icon);
			startShowCount = TryGetInt(ContentKeys.start_show_count);
			battleoverShowCount = TryGetInt(ContentKeys.battleover_show_count);
			repeatability = TryGetInt(ContentKeys.repeatability);
			isImportant = TryGetInt(ContentKeys.is_important);
			base.Deserialize();
		}
	}
}
