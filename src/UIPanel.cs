	/*
	 * Base class for singleton UI panels that switch between child canvases, creating each from a
	 * prefab on first request. GetPanelRenderInstanceByName returns a cached canvas by GameObject
	 * name or instantiates the matching prefab under this panel, hidden and with the configured
	 * render mode; SetActivePanel then hides the current canvas and shows the new one. Showing a
	 * canvas also adds a UIButtonDecor to buttons whose parent is active. DeInit clears the cache
	 * of created canvases.
	 */
	using UnityEngine;
	using System.Collections.Generic;
	using UnityEngine.UI;
	using System;

	[Serializable]
	public class UIPanel<T> : SingletonGameObject<T>
		where T : UIPanel<T>, new()
	{
		[SerializeField]
		private RenderMode _renderMode;


		protected Canvas _currentPanelRenderer;
		[SerializeField]
		protected List<Canvas> _panelsRenderersPrefabsList = new List<Canvas>();
		protected List<Canvas> _panelsRenderersList = new List<Canvas>();

		protected override void Init()
		{
			base.Init();
		}

		protected void AddButtonDecoration(Button but)
		{
			var decor = but.GetComponent<UIButtonDecor>();
			// Adds a decor only when none is attached, so repeated activations never stack
			// duplicates.
			if (decor == null)
			{
				but.gameObject.AddComponent<UIButtonDecor>();
			}
		}

		protected override void DeInit()
		{
			_panelsRenderersList.Clear();

			base.DeInit();
		}

		protected virtual void SetActivePanel(Canvas panelRenderer)
		{
			if (_currentPanelRenderer != null)
			{
				DisactivateUIElement(_currentPanelRenderer);
			}
			ActivateUIElement(panelRenderer);
			_currentPanelRenderer = panelRenderer;
		}


		private GameObject _canvasGameObject;

		public void Activate()
		{
			gameObject.SetActive(true);
		}

		public void Deactivate()
		{
			gameObject.SetActive(false);
			FreeInstance();
		}

		protected void ActivateUIElement(Canvas uiElementRenderer)
		{
			uiElementRenderer.gameObject.SetActive(true);
			int activeCounter = 0;
			int unactiveCounter = 0;

			// Passing true also returns inactive buttons; the parent check below then skips those
			// still hidden.
			var buttons = transform.GetComponentsInChildren<Button>(true);

			foreach (Button button in buttons)
			{
				if (button.transform.parent.gameObject.activeInHierarchy)
				{
					AddButtonDecoration(button);
					activeCounter++;
				}
				else
				{
					unactiveCounter++;
				}
			}
		}

		protected void DisactivateUIElement(Canvas uiElementRenderer)
		{
			uiElementRenderer.gameObject.SetActive(false);
		}

		protected Canvas GetPanelRenderInstanceByName(string name)
		{
			Canvas panelCanvas = _panelsRenderersList.Find((Canvas canvas) =>
			{
				return canvas.gameObject.name == name;
			});

			if (panelCanvas == null)
			{
				Canvas prefabCanvas = _panelsRenderersPrefabsList.Find((Canvas prefab) =>
				{
					return prefab.gameObject.name == name;
				});

				Assert.Test(prefabCanvas != null, "Cant find canvas prefab with name " + name);

				panelCanvas = InstantiatePanelByPrefabObject(prefabCanvas.gameObject).GetComponent<Canvas>();
				_panelsRenderersList.Add(panelCanvas);
			}
			return panelCanvas;
		}

		protected GameObject InstantiatePanelByPrefabObject(GameObject prefabObject)
		{
			GameObject go = Instantiate(prefabObject, Vector3.zero, Quaternion.identity) as GameObject;

			go.transform.SetParent(transform);
			go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			// Strips the clone suffix so later name lookups in GetPanelRenderInstanceByName match
			// the prefab name.
			go.name = go.name.Replace("(Clone)", string.Empty);

			// Created hidden; SetActivePanel is what shows it.
			go.SetActive(false);

			Canvas canvas = go.GetComponent<Canvas>();
			canvas.renderMode = _renderMode;

			// Screen-space-camera canvases need a camera, so the main camera is assigned.
			if (_renderMode == RenderMode.ScreenSpaceCamera)
			{
				canvas.worldCamera = Camera.main;
			}

			return go;
		}
	}
