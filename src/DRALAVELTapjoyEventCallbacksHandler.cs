using System;
using System.Diagnostics;
using UnityEngine;

/**
 * Методы обработки событий от TapJoy.
 * Чтобы включить отладочные сообщения нужно добавить в настройках проекта Scripting Define Symbols значение DEBUG_DRALAVEL_TAPJOY_EVENT_CALLBACKS_HANDLER.
 */
public class DRALAVELTapjoyEventCallbacksHandler: ITapjoyEvent {
	/// <summary>
	/// Calls compile away unless DEBUG_DRALAVEL_TAPJOY_EVENT_CALLBACKS_HANDLER is defined.
	/// </summary>
	[Conditional("DEBUG_DRALAVEL_TAPJOY_EVENT_CALLBACKS_HANDLER")]
	public void Log(string message)
	{
		UnityEngine.Debug.Log("DRALAVELTapjoyEventCallbacksHandler " + message);
	}

	/// <summary>
	/// Arguments are success, the event, and whether content is available; the failure path always
	/// passes false for content.
	/// </summary>
	public Action<bool, TapjoyEvent, bool> EventTapjoyEventSended;
	public Action<TapjoyEvent> EventTapjoyEventDissapeared;
	
	public void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable) {
		// Null check keeps an event with no subscriber from throwing NullReferenceException.
		if (EventTapjoyEventSended != null)
			EventTapjoyEventSended(true, tapjoyEvent, contentIsAvailable);
	}
	
	public void ContentIsReady(TapjoyEvent tapjoyEvent, int status) {
	}
	
	/// <summary>
	/// The error text is dropped; subscribers only learn that sending failed.
	/// </summary>
	public void SendEventFailed(TapjoyEvent tapjoyEvent, String error) {
		if (EventTapjoyEventSended != null)
			EventTapjoyEventSended(false, tapjoyEvent, false);
	}
	
	public void ContentDidAppear(TapjoyEvent tapjoyEvent) {
	}
	
	public void ContentDidDisappear(TapjoyEvent tapjoyEvent) {
		if (EventTapjoyEventDissapeared != null)
			EventTapjoyEventDissapeared(tapjoyEvent);
	}
	
	public void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest request) {
	}
	
	
}
