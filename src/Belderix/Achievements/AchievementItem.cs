/*
 * Shows one achievement entry. SetData stores a reference to a shared ItemData, and Set copies its
 * text, progress and icon into whichever UI fields are assigned. Set also writes isCompleted back
 * onto that data and shows exactly one of three state objects. After OnRewardCollectButton marks
 * the reward taken and adds currency, it only needs to call Set again to swap the reward button
 * for the collected marker.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Belderix.Achievements
{
    public class AchievementItem : MonoBehaviour
    {
        [SerializeField]
        Text title,
            description,
            count,
            reward;
        [SerializeField]
        Image filler,
            icon;

        [SerializeField]
        GameObject rewardButton,
            collectedObject,
            progressObject;

        /// <summary>
        /// ItemData is a class, so this is the same object held by the caller's list, and flags
        /// written here are seen there too.
        /// </summary>
        ItemData _data;

        public void SetData(ItemData data)
        {
            _data = data;
            Set();
        }

        void Set()
        {
            if (_data != null)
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
                    // The "00" format pads to two digits: current 7 of max 20 reads "07 / 20".
                    count.text = _data.current.ToString("00") + " / " + _data.max.ToString("00");
                }
                if (filler)
                {
                    filler.fillAmount = (float)_data.current / _data.max;
                }
                if (reward)
                {
                    reward.text = _data.valueOfReward.ToString("00");
                }
                if (icon)
                {
                    icon.sprite = _data.icon;
                }
                // Completion is recomputed on every refresh from current and max rather than taken
                // from the stored flag.
                _data.isCompleted = _data.current >= _data.max ? true : false;
                if (rewardButton)
                { rewardButton.SetActive(_data.isCompleted && !_data.isRewadCollect ? true : false); }

                if (collectedObject)
                { collectedObject.SetActive(_data.isCompleted && _data.isRewadCollect ? true : false); }

                if (progressObject)
                { progressObject.SetActive(!_data.isCompleted ? true : false); }
            }
        }




        public void OnRewardCollectButton()
        {
            if (_data != null)
            {
                _data.isRewadCollect = true;
                // Currency is granted before Set hides the reward button and shows the collected
                // marker.
                FindObjectOfType<MenuController>().addCurrency(_data.valueOfReward);
                Set();
            }
        }
    }
    [System.Serializable]
    public class ItemData
    {
        public string Title;
        public string description;
        public int
            max, current, valueOfReward = 100;
        public bool
            isCompleted, isRewadCollect;
        public Sprite icon;
        public Type type;
    }

    public enum Type
    {
        GlassEye,
        HeadHunter,
        MarksMan,
        SharpShooter,
        Assault,
        ShockTrooper,
        ProfessionalKiller,
        LoneWolf
    }
}
