/*
 * Virtualised scroll list for an NGUI scroll view. Items are grouped into grids of
 * m_iGridItemsCount, and only grids near the clip region exist. Show creates the first grid. Each
 * LateUpdate measures how far the panel has scrolled and asks CreateGrid for the neighbours of any
 * grid whose edge lies within m_iGridCreateTreshold of the view. CreateGrid places a new grid one
 * grid length from an existing neighbour and destroys grids m_iGridDestroyRange indexes away.
 * Awake must run before Show, because it derives the grid length that all positioning uses.
 */
using System.Collections.Generic;
using UnityEngine;

	[System.Serializable]
	public class ScrollGridsView : MonoBehaviour 
	{
		//-------< INSPECTOR >---------------------------------------------------
		public GameObject	m_pItemPrefab;
		public GameObject	m_pGridPrefab;
		
		public int			m_iGridItemsCount	= 12;	//Количество элементов в одной группе
		public int			m_iGridCreateTreshold	= 100;	//Растояние за границей списка. Допускается создание грид, выходящий за пределы этого порога
		public int			m_iGridDestroyRange	= 2;	//Количество видимых грид. Если грид ушел за пределы - уничтожается.
		
		//-------< PROTECTED >---------------------------------------------------
		protected int		_itemsCount			= 0;	//Количество элементов в списке
		
		//-------< PRIVATE >-----------------------------------------------------
		private Vector3		_startingPosition;
		private float		_clipRange;
		private UIGrid		_grid;
		private UIPanel		_panel;
		private Transform	_transform;
		/// <summary>
		/// Number of cell lines per grid along the scroll axis.
		/// </summary>
		private int			_gridItemsLen;
		private float		_gridLen;
		private bool		firstGridExists;
		private int			_firstGridIndx;
		private Vector3		_vGridOffest;
		
		private Dictionary<int, GridData> _grids	= new Dictionary<int, GridData>();
		
		private bool Horisontal	= true;

		[System.Serializable]
		private class GridData
		{
			public UIGrid	grid;
			public Vector3	m_vPosition
			{
				get
				{
					return grid.gameObject.transform.localPosition;
				}
				set
				{
					grid.gameObject.transform.localPosition	= value;
				}
			}
		}
		
		private void Awake()
		{
			_transform		= transform;
			
			UIScrollView sv = gameObject.GetComponent<UIScrollView>();
			Horisontal		= sv.shouldMoveHorizontally;
			
			_panel			= gameObject.GetComponent<UIPanel>();
			_startingPosition = transform.localPosition + new Vector3(_panel.finalClipRegion.x, _panel.finalClipRegion.y, 0);
			_clipRange		= Horisontal ? _panel.finalClipRegion.z : _panel.finalClipRegion.w; 
			_grid			= m_pGridPrefab.GetComponent<UIGrid>();
			
			// Rounds up to whole lines. For example, 12 items at 5 per line gives (12+4)/5 = 3
			// lines. A maxPerLine of 0 counts every item as its own cell along the axis.
			if (_grid.maxPerLine != 0)
				_gridItemsLen 	= (m_iGridItemsCount + _grid.maxPerLine - 1) / _grid.maxPerLine;
			else
				_gridItemsLen	= m_iGridItemsCount;
			
			_gridLen		= _gridItemsLen * (Horisontal ? _grid.cellWidth : _grid.cellHeight); 
			// Vertical lists grow downward, hence the negative y offset.
			_vGridOffest	= Horisontal ? new Vector3(_gridLen, 0, 0) : new Vector3(0, -_gridLen, 0);
		}
		
		private void LateUpdate()
		{
			if (!Application.isPlaying) return;
			
			// Scroll distance along the list axis. It becomes more negative as the list is
			// scrolled toward later items.
			float pos	= Horisontal ? _transform.localPosition.x - _startingPosition.x : -(_transform.localPosition.y - _startingPosition.y);
			
			// Candidates are collected first because CreateGrid adds to and removes from _grids,
			// which cannot change while its keys are being enumerated.
			List<int> list	= new List<int>();
			
			foreach (int key in _grids.Keys)
			{
				// Gives the grid's span relative to the view start. For example, with a grid
				// length of 300, first index 0 and pos -250, grid 1 spans 50 to 350. With a clip
				// range of 400 and a threshold of 100, 350 < 500, so grid 2 is requested.
				float start	= pos + (key - _firstGridIndx) * _gridLen;
				float end	= start + _gridLen;
				
				if (start > -m_iGridCreateTreshold)
					list.Add(key - 1);
				
				if (end < m_iGridCreateTreshold + _clipRange)
					list.Add(key + 1);
			}
			
			foreach (int i in list)
				CreateGrid(i);
		}
		
		private void CreateGrid(int indx)
		{
			// Negative indexes hold no items, so no grid is created before grid 0.
			if (indx < 0)
				return;
			
			if (!_grids.ContainsKey(indx))
			{
				GridData gridData	= CreateGridGameObject(indx);
				
				// Null when the index lies past the last item, which stops growth at the end of
				// the list.
				if (gridData == null)
					return;

				_grids.Add(indx, gridData);
				
				// Places the new grid one grid length after its lower neighbour, or one length
				// before its upper one.
				if (_grids.ContainsKey(indx - 1))
					gridData.m_vPosition	= _grids[indx - 1].m_vPosition + _vGridOffest;
				else
					gridData.m_vPosition	= _grids[indx + 1].m_vPosition - _vGridOffest;
				
				//Destriy stay behind
				DestroyGrid(indx - m_iGridDestroyRange);
				// Together with the call above, with a range of 2, adding grid 5 removes grids 3
				// and 7 if they exist.
				DestroyGrid(indx + m_iGridDestroyRange);
			}
		}
		
		private void DestroyGrid(int indx)
		{
			if (_grids.ContainsKey(indx))
			{
				// Deactivated first because Destroy takes effect only at the end of the frame.
				_grids[indx].grid.gameObject.SetActive(false);
				Destroy(_grids[indx].grid.gameObject);
				_grids.Remove(indx);
			}
		}
		
		/// <summary>
		/// Показать грид, создав с одной группой элементов
		/// </summary>
		public void Show(int itemsCount)
		{
			_itemsCount 	=  itemsCount;
			GridData gd 	= CreateGridGameObject(0);
			
			if (gd != null)
				_grids.Add(0, gd);
		}
		
		/// <summary>
		/// Показать грид и сфокусироваться на определенной индекс элемента
		/// </summary>
		public void Show(int itemsCount, int indexToFocusOn)
		{
			// Integer division picks the grid that holds the item; for example, index 30 at 12 per
			// grid is grid 2.
			int firstGroup 	=  indexToFocusOn / m_iGridItemsCount;	 
			_itemsCount 	= itemsCount;
			
			GridData gd 	= CreateGridGameObject(firstGroup);
			
			if (gd != null)
				_grids.Add(firstGroup, gd);
		}
		
		/// <summary>
		/// Создание группы элементов с учетом границ
		/// </summary>
		/// <param name="gridIndx">Индекс группы, начиная с 0</param>
		private GridData CreateGridGameObject(int gridIndx)
		{
			int start	= gridIndx * m_iGridItemsCount;
			int finish	= start + m_iGridItemsCount;
			// Clamps the range to the item count. For example, with 30 items, grid 2 covers items
			// 24 to 29.
			finish		= _itemsCount < finish ? _itemsCount : finish;
			
			if (start >= finish)
				return null;
			
			GameObject go	= UIToolsInstantiate(m_pGridPrefab, gameObject);
			go.name			= "Grid " + gridIndx.ToString();
			
			UIGrid grid		= go.GetComponent<UIGrid>();
			
			for (int i = start; i < finish; i++)
			{
				UIToolsInstantiate(m_pItemPrefab, go);
			}
			
			GridData gd = new GridData();
			gd.grid		= grid;
			
			// Lays out the newly added item children in the grid's cells.
			grid.Reposition();
			
			// _firstGridIndx anchors the offsets in LateUpdate, so only the first grid ever
			// created sets it.
			if (!firstGridExists)
			{
				firstGridExists = true;
				_firstGridIndx	= gridIndx;
			}
			
			return gd;
		}
		
		public static GameObject UIToolsInstantiate(GameObject prefab, GameObject parent)
		{
			if (prefab != null)
			{
				GameObject go	= GameObject.Instantiate(prefab) as GameObject;
				if (go != null)
				{
					if (parent != null)
						go.transform.parent	= parent.transform;

					// Uses the prefab's world position as the clone's local position under its new
					// parent.
					go.transform.localPosition	= prefab.transform.position;
					go.transform.localScale	= Vector3.one;
					
					return go;
				}
			}
			return null;
		}
	}
