/*
 * Renders one StatsData row. Titles are copied as they are. The count shows current over max,
 * either as padded integers or, for Time entries, as hours, minutes and seconds. The filler shows
 * current as a fraction of max.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Belderix.Statistics
{
    public class ItemStats : MonoBehaviour
    {

        [SerializeField]
        Text title,
            description,
            count;

        [SerializeField]
        Image filler;
        /// <summary>
        /// Scratch value, used first for current and then for max.
        /// </summary>
        TimeSpan timeSpan;

        public void SetData(StatsData _data)
        {
            if (title)
            {
                title.text = _data.Title;
            }
            if (description)
            {
                description.text = _data.description;
            }
            if (count)
            {
                switch (_data.textType)
                {
                    case TextType.Time:
                        // Whole hours, days included: 90000 seconds (25 hours) reads "25 : 00 : 00".
                        timeSpan = TimeSpan.FromSeconds(_data.current);
                        // Only the current part ends with the separator; the max part is appended
                        // after it.
                        count.text = ((int)timeSpan.TotalHours).ToString("00") + " : " + timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00") + " / ";
                        timeSpan = TimeSpan.FromSeconds(_data.max);
                        count.text += ((int)timeSpan.TotalHours).ToString("00") + " : " + timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");
                        break;
                    default:
                        // Current 3 of max 50 reads "03 / 50".
                        count.text = _data.current.ToString("00") + " / " + _data.max.ToString("00");
                        break;
                }

            }
            if (filler)
            {
                // The ratio is computed in float: current 25 with max 100 gives 0.25.
                filler.fillAmount = (float)_data.current / _data.max;
            }
        }
    }
}
