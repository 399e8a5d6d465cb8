/*
 * Defines the statistics record and the panel that lists it. In Start, GameStats takes the save
 * data from the AdsManager singleton and instantiates one ItemStats per stored StatsData.
 * StatsData.AddValue grows a counter without letting it pass its max.
 */
using UnityEngine;

namespace Belderix.Statistics
{
    public enum Type
    {
        HeadShots,
        EnemyKills
    }

    public enum TextType
    {
        String,
        Time
    }

    [System.Serializable]
    public class StatsData
    {
        public string Title;
        public string description;
        public int max;
        public int current;
        /// <summary>
        /// Time makes ItemStats read current and max as seconds.
        /// </summary>
        public TextType textType = TextType.String;
        public Type type;
        public void AddValue(int value)
        {
            current += value;
            // Clamps at max: current 8 with max 10, adding 5, gives 10.
            if (current > max)
            {
                current = max;
            }
        }
    }

    public class GameStats : MonoBehaviour
    {

        [SerializeField]
        ItemStats itemPrefab;
        [SerializeField]
        Transform uiGroup;
        SaveData manager;
        // Start is called before the first frame update
        void Start()
        {
            if (AdsManager.Instance)
            {
                manager = AdsManager.Instance.saveData;
                CreateItem();
            }
        }

        void CreateItem()
        {
            // No items are built when the save data or the prefab is missing.
            if (manager && itemPrefab)
            {
                foreach (StatsData _item in manager.gameStats)
                {
                    ItemStats temp = Instantiate(itemPrefab, uiGroup);
                    temp.SetData(_item);
                    temp.gameObject.transform.localScale = Vector3.one;
                    temp.gameObject.SetActive(true);
                }
            }
        }
        public void OnBackButtonClick()
        {
            gameObject.SetActive(false);
        }
    }
}
