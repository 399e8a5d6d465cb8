/*
 * Builds the achievements list in Awake. It takes the save data from the AdsManager singleton and
 * instantiates one AchievementItem under uiGroup for each stored ItemData, handing each item its
 * data. Without an AdsManager instance or a prefab, no items are created.
 */
using UnityEngine;

namespace Belderix.Achievements
{
    public class GameAchievements : MonoBehaviour
    {
        [SerializeField]
        AchievementItem itemPrefab;
        [SerializeField]
        Transform uiGroup;
        SaveData manager;
        void Awake()
        {
            if (AdsManager.Instance)
            {
                manager = AdsManager.Instance.saveData;
                CreateItem();
            }
        }
        // Start is called before the first frame update
        void Start()
        {
        }

        void CreateItem()
        {
            print("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");

            if (manager && itemPrefab)
            {
                foreach (ItemData _item in manager.gameAchievements)
                {
                    AchievementItem temp = Instantiate(itemPrefab, uiGroup);
                    temp.SetData(_item);
                    // Scale is reset to one after the item is parented under the UI group.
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
