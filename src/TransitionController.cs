/*
 * Drives a loading overlay. Two endless DOTween loops animate a circle image. Half a second after
 * enabling, a coroutine subscribes to the MessageBus ProgressLoading channel so that incoming
 * percentages update the label. Any code can request show or hide variants through the static
 * ShowHideMode action. The isShow flag makes repeated requests do nothing, so an animator trigger
 * fires only when visibility actually changes, and OnEnable and OnDisable pair the delegate and
 * bus registrations.
 */
using System;
using System.Collections;
using Evvezo.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TransitionController : MonoBehaviour {
    private bool isRegister;
    public Animator transitionAnimator;
    public Animator loadingAnimator;
    public GameObject objLoading;
    public static Action<TransitionShowHideEffect> ShowHideMode;
    public BackgroundAnimation bgAnimation;

    public Image inCircle;
    public Image outCircle;

    [SerializeField]
    private Text lblPercent;
    /// <summary>
    /// Starts true, so the overlay counts as visible at first and an initial Show request only
    /// re-enables bgAnimation objects.
    /// </summary>
    private bool isShow = true;

    public void OnEnable()
    {
        this.StartCoroutine(RegisterRoutine());
        ShowHideMode += TransitionShowHide;
    }

    public void OnDisable()
    {
        // The isInitialize check keeps disabling from reaching a bus that is not set up, and
        // clearing isRegister lets the next OnEnable subscribe again.
        if (MessageBus.isInitialize)
        {
            SingletonMono<MessageBus>.Instance.Unsubscribe(MessageBusType.ProgressLoading, OnProcessLoading);
        }
        isRegister = false;
        ShowHideMode -= TransitionShowHide;
    }

    void Start () {
        Loading();
        CircleRotate();
    }

    void Loading()
    {
        // Fills to 0.5 over one second, then down to 0.1, then recurses from OnComplete, giving an
        // endless pulse.
        inCircle.DOFillAmount(0.5f, 1).SetEase(Ease.Linear).OnComplete(
            () => {
                inCircle.DOFillAmount(0.1f, 1).SetEase(Ease.Linear).OnComplete(() => {
                    Loading();
                });
            }
        );
    }

    void CircleRotate()
    {
        // Each step turns 89 degrees past the current z angle in half a second and then calls
        // itself, so the circle spins indefinitely.
        inCircle.rectTransform.DORotate (new Vector3(0,0, inCircle.transform.eulerAngles.z + 89), 0.5f).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                CircleRotate();
            }
        );
    }

    // Update is called once per frame
    void Update () {

    }

    private IEnumerator RegisterRoutine()
    {
        yield return new WaitForSeconds(0.5f);
        // isRegister stops a second subscription if the routine runs again while already
        // registered.
        if (!isRegister)
        {
            isRegister = true;
            SingletonMono<MessageBus>.Instance.Subscribe(MessageBusType.ProgressLoading, OnProcessLoading);
            lblPercent.text = "0 %";
        }
    }

    private void OnProcessLoading(Message message)
    {
        // message.data must hold a boxed int, so 45 is shown as "45 %".
        int per = (int)message.data;
        lblPercent.text = per + " %";
    }
    private void TransitionShowHide(TransitionShowHideEffect type)
    {
        switch (type)
        {
            case TransitionShowHideEffect.Show:
                if (!isShow)
                {
                    isShow = true;
                    transitionAnimator.SetTrigger("ShowEffect");
                    objLoading.SetActive(true);
                    lblPercent.text = string.Empty;
                }

                // Runs even when the overlay is already shown, whereas ShowImmediately and the
                // hide cases leave bgAnimation untouched.
                if (bgAnimation != null)
                {
                    bgAnimation.ShowCamera();
                }
                break;
            case TransitionShowHideEffect.ShowImmediately:
                if (!isShow)
                {
                    isShow = true;
                    transitionAnimator.SetTrigger("ShowWithoutEffect");
                    lblPercent.text = string.Empty;
                    objLoading.SetActive(true);
                }
                break;
            case TransitionShowHideEffect.Hide:
                if (isShow)
                {
                    isShow = false;
                    transitionAnimator.SetTrigger("HideEffect");
                    objLoading.SetActive(false);
                }
                break;
            case TransitionShowHideEffect.HideInMenu:
                if (isShow)
                {
                    isShow = false;
                    transitionAnimator.SetTrigger("HideEffectInMenu");
                    objLoading.SetActive(false);
                }
                break;
            case TransitionShowHideEffect.HideImmediately:
                if (isShow)
                {
                    isShow = false;
                    transitionAnimator.SetTrigger("HideWithoutEffect");
                    objLoading.SetActive(false);
                }
                break;
        }
    }
}
