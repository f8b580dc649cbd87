/*
 * Slides a set of UI panels sideways by stepSize per screen and tracks the current screen index in
 * a static field. Each move starts a coroutine per panel that interpolates its local position over
 * 0.1 seconds. A fade animation can drive the move: DoFadeScreenMove fires the Fader trigger, and
 * ResolveFaderDirection, run when the fade state exits, moves forward from screen 0 and back to
 * the first screen otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtendedBaseViewMoveScreens : BaseViewPresenter
{
    public GameObject[] screenArray;

    /// <summary>
    /// Static, so every instance shares it and it survives scene loads; MenuViewPresenter resets it
    /// in Start.
    /// </summary>
    public static int currentScreen = 0;
    public float stepSize = 700.0F;

    // When you want all listed UI's to go to origin position
    public virtual void MoveToFirstScreen()
    {
        foreach (GameObject panel in screenArray)
        {
            // Undoes the whole offset at once: from screen 2 with stepSize 700, each panel's x
            // grows by 1400.
            Vector3 endPos = new Vector3(panel.transform.localPosition.x + currentScreen * stepSize, panel.transform.localPosition.y, panel.transform.localPosition.z);
            Move(panel, endPos, 0.1F);
        }
        currentScreen = 0;
    }

    // To allow it work with Animation Timing.
    public virtual void DoFadeScreenMove()
    {
        GameObject.Find("Fader").GetComponent<Animator>().SetTrigger("FadeIn");
    }

    // Script for Animation Event
    public void ResolveFaderDirection()
    {
        Debug.Log(currentScreen);
        if (currentScreen == 0)
        {
            MoveToNextScreen();
        }
        else
        {
            MoveToFirstScreen();
        }
        Debug.Log(currentScreen);
    }

    public virtual void MoveToNextScreen()
    {
        foreach (GameObject panel in screenArray)
        {
            // Targets are computed from each panel's current position, so the result assumes
            // earlier moves have finished.
            Vector3 endPos = new Vector3(panel.transform.localPosition.x - stepSize, panel.transform.localPosition.y, panel.transform.localPosition.z);
            Move(panel, endPos, 0.1F);
        }
        currentScreen++;
    }

    public virtual void MoveToPreviousScreen()
    {
        foreach (GameObject panel in screenArray)
        {
            Vector3 endPos = new Vector3(panel.transform.localPosition.x + stepSize, panel.transform.localPosition.y, panel.transform.localPosition.z);
            Move(panel, endPos, 0.1F);
        }
        currentScreen--;
    }

    // Some Hardcore
    public void Move(GameObject moveMe, Vector3 endPos, float seconds)
    {
        StartCoroutine(MoveOverSeconds(moveMe, endPos, seconds));
    }

    public IEnumerator MoveOverSeconds(GameObject moveMe, Vector3 end, float seconds)
    {
        float elapsedTime = 0;
        Vector3 startPosition = moveMe.transform.localPosition;
        // At 60 fps a 0.1 s move takes about six frames; the lerp fraction stays below 1, so the
        // assignment after the loop lands exactly on end.
        while (elapsedTime < seconds)
        {
            moveMe.transform.localPosition = Vector3.Lerp(startPosition, end, (elapsedTime / seconds));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        moveMe.transform.localPosition = end;
    }
}
