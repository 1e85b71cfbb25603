using UnityEngine;
using UnityEngine.SceneManagement;

//GotoTheScene 類別是一個 StateMachineBehaviour，允許遊戲玩家在動畫狀態進入時轉換場景。
public class GotoTheScene : StateMachineBehaviour
{
    public string levelName = "Level Name";

    //繼承層的 OnStateEnter 方法會被觸發，並呼喚 Unity 引擎 API 提供的 SceneManager.LoadScene 方法將場景轉換至String levelName 所設定的遊戲場景。
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Loads the scene directly by name on every entry into the state, without going through
        // the LoadingState scene.
        SceneManager.LoadScene(levelName);
    }
}
