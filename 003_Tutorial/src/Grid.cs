/*
 * Holds the battle grid's cells in a flat row-major array and tracks soldier views in separate
 * alive and dead lists. AddSoldier puts a soldier in the alive list and raises SoldierAdded.
 * RemoveSoldier takes a soldier out of the alive list and either destroys it at once or moves it
 * to the dead list. ClearDead sinks and then destroys the dead views, and RemoveAllSoldiers
 * destroys every view immediately. Cell world positions are looked up from column and row
 * coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranera.Unity;
using Dranera.Troopers.Common.Simulation;

[Serializable]
public sealed class Grid : Singleton<Grid>
{
    /// <summary>
    /// Row-major: the cell at column X, row Y is at index columnsCount·Y + X; the array is filled
    /// through SetCells or SetCell.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Cell[] cells;

	[Tooltip("The number of columns in grid.")]
	[SerializeField]
	private int columnsCount = 10;

	[Tooltip("The number of rows in grid.")]
	[SerializeField]
	private int rowsCount = 6;

	[Tooltip("Random shift for the cell positions.")]
	[SerializeField]
	private Vector2 randomShift = Vector2.zero;

    [Tooltip("Size of one cell.")]
    [SerializeField]
    private Vector2 sizeOfCell = Vector2.one;

	[Tooltip("Duration of the process dead soldier disappearing from the battle grid.")]
	[SerializeField]
	private float soldierDestroyDuration = 0.5f;

    private readonly List<BattleSoldierView> aliveSoldiers = new List<BattleSoldierView>();
    private readonly List<BattleSoldierView> deadSoldiers = new List<BattleSoldierView>();

    public event Action<SoldierIdentity> SoldierAdded;

    #region Properties

    public int RowsCount
    {
        get
        {
            return this.rowsCount;
        }
    }

    public int ColumnsCount
    {
        get
        {
            return this.columnsCount;
        }
    }

    public Vector2 MaxRandomCellShift
    {
        get
        {
            return this.randomShift;
        }
    }

    public Vector2 CellSize
    {
        get
        {
            return this.sizeOfCell;
        }
    }

    public void SetCells(Cell[] cells)
    {
        this.cells = cells;
    }

    public void SetCell(Cell cell, int index)
    {
        // SetCells must have supplied an array long enough for index.
        this.cells[index] = cell;
    }

    /// <summary>
    /// True as soon as two alive soldiers from different camps are found. An empty list, or one
    /// with only a single camp, gives false. The initial Attacker value is always overwritten by
    /// the first soldier.
    /// </summary>
    public bool IsConfrontationInProgress
    {
        get
        {
            var isFirstCampExists = false;
            var campId = Camp.Attacker;
            foreach (var soldier in this.aliveSoldiers)
            {
                if (isFirstCampExists)
                {
                    if (campId != soldier.Identity.Camp)
                    {
                        return true;
                    }
                }
                else
                {
                    campId = soldier.Identity.Camp;
                    isFirstCampExists = true;
                }
            }

            return false;
        }
    }
    #endregion

    #region Public Members

    public void ClearDead()
    {
        for (var index = 0; index < this.deadSoldiers.Count; index++)
        {
            var soldier = this.deadSoldiers[index];
            soldier.ReleaseSoul();
            this.DestroySoldierAnimated(soldier.gameObject);
        }

        // The list is emptied right away, while the GameObjects are destroyed later when their
        // sink animation ends.
        this.deadSoldiers.Clear();
    }

    public void AddSoldier(BattleSoldierView soldierView)
    {
        this.aliveSoldiers.Add(soldierView);
        this.OnSoldierAdded(soldierView.Identity);
    }

    public void RemoveSoldier(BattleSoldierView battleSoldierView, bool toDestroy = false)
    {
        // List.Remove does nothing if the view is absent, and the code continues anyway.
        this.aliveSoldiers.Remove(battleSoldierView);

        // Unity's bool conversion is false for a destroyed GameObject. Such a view is still taken
        // off the alive list but only logs an error.
        if (battleSoldierView.gameObject)
        {
            if (toDestroy)
            {
                GameObject.Destroy(battleSoldierView.gameObject);
            }
            else
            {
                this.deadSoldiers.Add(battleSoldierView);
                battleSoldierView.name += "_Dead";
            }
        }
        else
        {
            var message = string.Format("Trying to remove soldier from grid with id {0}. But it doesn't exist there.", battleSoldierView);
            Logger.LogError(message, "BATTLE");
        }
    }

    public Vector3 GetCellPosition(Position position)
    {
        // With 10 columns, X = 3 and Y = 2 map to index 23; there is no bounds check, so a
        // coordinate outside the array throws.
        var cell = this.cells[this.columnsCount * position.Y + position.X];
        return cell.transform.position;
    }

    public BattleSoldierView GetAliveSoldier(SoldierIdentity id)
    {
        // Returns null when no alive soldier has this identity.
        return this.aliveSoldiers.Find(soldier => soldier.Identity == id);
    }

    public BattleSoldierView GetDeadSoldier(SoldierIdentity id)
    {
        return this.deadSoldiers.Find(soldier => soldier.Identity == id);
    }

    public IList<BattleSoldierView> GetAliveSoldiers()
    {
        // Returns a copy, so callers cannot change the internal list.
        return this.aliveSoldiers.ToArray();
    }

    public IList<BattleSoldierView> GetAliveSoldiers(Predicate<BattleSoldierView> match)
    {
        var list = new List<BattleSoldierView>(this.aliveSoldiers.Count);
        foreach (var soldier in this.aliveSoldiers)
        {
            if (match(soldier))
            {
                list.Add(soldier);
            }
        }

        return list;
    }

    public void RemoveAllSoldiers()
    {
        // Alive
        for (var index = 0; index < this.aliveSoldiers.Count; index++)
        {
            var soldier = this.aliveSoldiers[index];
            soldier.ReleaseSoul();
            GameObject.Destroy(soldier.gameObject);
        }
        
            
        // GameObject.Destroy takes effect at the end of the frame, so clearing the list here does
        // not wait for it.
        this.aliveSoldiers.Clear();

        // Dead
        for (var index = 0; index < this.deadSoldiers.Count; index++)
        {
            var soldier = this.deadSoldiers[index];
            soldier.ReleaseSoul();
            GameObject.Destroy(soldier.gameObject);
        }
        this.deadSoldiers.Clear();
    }
    #endregion

    private void DestroySoldierAnimated(GameObject soldier)
    {
        // Sinks the soldier 0.8 units down over soldierDestroyDuration, then destroys it.
        var actions = new ExecutingAction[]
                      {
                          new TweenPositionAction(
                                                  soldier, 
                                                  this.soldierDestroyDuration, 
                                                  (soldier.transform.localPosition - new Vector3(0f, 0.8f, 0f)), 
                                                  UITweener.Method.Linear), 
                          new FunctionalityAction(() =>
                                                  {
                                                      GameObject.Destroy(soldier);
                                                      return;
                                                  })
                      };

        ExecutingAction.ExecuteSequence(actions);
    }

    private void OnSoldierAdded(SoldierIdentity identity)
    {
        var handler = this.SoldierAdded;
        if (handler != null)
            handler(identity);
    }
}
