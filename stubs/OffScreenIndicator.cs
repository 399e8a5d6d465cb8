// Stand-in for the off-screen indicator package: it keeps the targets that get an indicator.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
    public class OffScreenIndicator : MonoBehaviour
    {
        private static OffScreenIndicator instance;

        public List<Transform> targets = new List<Transform>();

        public static OffScreenIndicator Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<OffScreenIndicator>();
                }
                return instance;
            }
        }

        public void AddIndicator(Transform target, int indicatorID)
        {
            targets.Add(target);
        }

        public void RemoveIndicator(Transform target)
        {
            targets.Remove(target);
        }
    }
}
