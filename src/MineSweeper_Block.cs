using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace em
{
    public enum MineBlockType
    {
        Empty,
        Bomb,
    }

    /// <summary>
    /// One cell under its button. It shows its hint number or its bomb, and tells the game manager
    /// which cell the pointer is over, for the chord.
    /// </summary>
    public class MineSweeper_Block : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private LocalReference reference;
        [SerializeField] private Text text_Hint;
        [SerializeField] private GameObject bomb;
        [SerializeField] private Image background;
        [SerializeField] private Color triggeredColor = Color.red;

        [HideInInspector] public int pX;
        [HideInInspector] public int pY;
        [HideInInspector] public MineBlockType mineBlockType;
        [HideInInspector] public int numberhint;

        private GameManager_Mine gameManager;
        private Color originalColor;

        private void Awake()
        {
            gameManager = reference.GetReference<GameManager>("GameManager").GetComponent<GameManager_Mine>();
            originalColor = background.color;
        }

        public void DisplayBlock(MineBlockType type, int hint)
        {
            mineBlockType = type;
            numberhint = hint;
            background.color = originalColor;
            bomb.SetActive(type == MineBlockType.Bomb);
            // A zero hint shows nothing.
            text_Hint.text = (type == MineBlockType.Empty && hint > 0) ? hint.ToString() : "";
        }

        /// <summary>
        /// Marks the bomb that went off.
        /// </summary>
        public void BombTriggered()
        {
            background.color = triggeredColor;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            gameManager.ChangeSelectionBlock(this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            gameManager.ChangeSelectionBlock(null);
        }
    }
}
