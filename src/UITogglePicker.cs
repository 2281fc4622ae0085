/*
 * Moves this object to whichever toggle in the ToggleGroup is on, using the chosen transition: an
 * instant jump, a jump followed by a fade-in, or an eased slide. Every toggle's onValueChanged
 * routes to OnToggleOn, which reads the group's active toggle and ignores events that don't change
 * it. Subclasses can override the three actions and InitEx.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

public class UITogglePicker : MonoBehaviour {
	[SerializeField]
	protected ToggleGroup activedGroup;
	[SerializeField]
	protected List<Toggle> toggles;
	[SerializeField]
	protected TransacionType type;
	[SerializeField]
	protected float actionDuration = 0.5f;

	[Serializable]
	public enum TransacionType {
		NONE,
		FADE,
		MOVE_TO
	}

	private Toggle activedToggle;

	private void Start () {
		// The initial selection is always snapped to without animation, whatever the type.
		if (this.activedGroup.AnyTogglesOn ()) {
			this.DoAppearAction(this.activedGroup.ActiveToggles().First());
		}
		this.toggles.ForEach(
		delegate (Toggle t) {
			t.onValueChanged.AddListener(OnToggleOn);
		}
		);
		this.InitEx();
	}

	protected virtual void InitEx() {

	}

	public void Reset() {
		this.toggles.Clear();
	}

	public void AddToggle(Toggle toggle) {
		toggle.group = this.activedGroup;
		this.toggles.Add(toggle);
		toggle.onValueChanged.AddListener(OnToggleOn);
	}

	private void OnToggleOn(bool isOn) {
		var toggle = this.activedGroup.ActiveToggles().FirstOrDefault();
		// Switching selection fires twice, once for the toggle going off and once for the one
		// going on, but both calls see the same active toggle, so only the first acts.
		if (toggle == this.activedToggle) return;
		this.activedToggle = toggle;
		if (this.activedToggle != null) {
			switch (this.type) {
			case TransacionType.NONE:
				this.DoAppearAction(this.activedToggle);
				break;
			case TransacionType.FADE:
				DoFadeAction(this.activedToggle);
				break;
			case TransacionType.MOVE_TO:
				DoMoveAction(this.activedToggle);
				break;
			}
		}
	}

	protected virtual void DoAppearAction(Toggle toggle) {
		this.transform.localPosition = toggle.transform.localPosition;
	}

	protected virtual void DoFadeAction(Toggle toggle) {
		this.transform.localPosition = toggle.transform.localPosition;
		var image = this.GetComponent<Image>();
		var color = image.color;
		color.a = 0;
		image.color = color;
		// Stops any running fade so the new one restarts cleanly from alpha 0.
		image.DOKill ();
		image.DOFade(1, this.actionDuration).SetEase(Ease.Linear);
	}

	protected virtual void DoMoveAction(Toggle toggle) {
		this.transform.DOKill ();
		this.transform.DOLocalMove (toggle.transform.localPosition, this.actionDuration).SetEase (Ease.OutExpo);
	}
}
