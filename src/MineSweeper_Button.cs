using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace em
{
    /// <summary>
    /// The cover of one cell. A left click opens the cell unless it is flagged; a right click
    /// flags or unflags it. The yellow face carries one too (isFace): it counts as the "+1" in the
    /// bomb total, and flagging it calls FaceFlagged.
    /// </summary>
    public class MineSweeper_Button : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private LocalReference reference;
        [SerializeField] private GameObject flag;
        [SerializeField] private Image buttonImage;
        [SerializeField] private Color pressedColor = Color.grey;
        [SerializeField] private bool isFace;

        [HideInInspector] public int pX;
        [HideInInspector] public int pY;
        [HideInInspector] public bool isFlagged;

        private GameManager_Mine gameManager;
        private Color originalColor;

        private void Awake()
        {
            gameManager = reference.GetReference<GameManager>("GameManager").GetComponent<GameManager_Mine>();
            originalColor = buttonImage.color;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.pointerId == -1)
            {
                if (!isFlagged && !isFace)
                {
                    gameManager.MineButtonClick(pX, pY);
                }
            }
            else if (eventData.pointerId == -2)
            {
                isFlagged = !isFlagged;
                flag.SetActive(isFlagged);
                gameManager.remainingBombIndicator += isFlagged ? -1 : 1;
                gameManager.DisplayBombIndicator(true);

                if (isFace && isFlagged)
                {
                    gameManager.FaceFlagged();
                }
            }
        }

        public void Flagged()
        {
            isFlagged = true;
            flag.SetActive(true);
        }

        public void Reset()
        {
            isFlagged = false;
            flag.SetActive(false);
            buttonImage.color = originalColor;
        }

        public void DoubleMouseButtonsPressed_Display(bool isPressing)
        {
            buttonImage.color = isPressing ? pressedColor : originalColor;
        }
    }
}
