/*
 * On Start, pushes totalCount into the required LoopScrollRect on the same object and refills its
 * cells; Refill sets a new count and reruns that same path.
 */
using UnityEngine.UI;

namespace SG
{
    [UnityEngine.RequireComponent(typeof(LoopScrollRect))]
    [UnityEngine.DisallowMultipleComponent]
    public class InitOnStart : UnityEngine.MonoBehaviour
    {
        public int totalCount = -1;
        public void Refill(int totalCount)
        {
            this.totalCount = totalCount;
            Start();
        }
        // Use this for initialization
        void Start()
        {
            LoopScrollRect ls=GetComponent<LoopScrollRect>();
            ls.totalCount = totalCount;
            ls.RefillCells();
        }
    }
}
