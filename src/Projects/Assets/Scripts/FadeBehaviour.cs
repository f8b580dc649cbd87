/*
 * When the animator state holding this behaviour exits, the scene's MenuViewPresenter chooses
 * which way to move the screens.
 */
using UnityEngine;

public class FadeBehaviour : StateMachineBehaviour {

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        FindObjectOfType<MenuViewPresenter>().ResolveFaderDirection();
    }
}
