/*
 * Holds the player's gold, cash and glory points and raises Updated when they change.
 * Single-resource methods go through property setters that fire once per actual change. Set and
 * Add write the fields directly and fire at most once for all three.
 */
using System;

public sealed class PlayerResources
{
    private int gold = 0;
    private int cash = 0;
    private int gloryPoints = 0;

    public event Action Updated;

    public int Gold
    {
        get { return gold; }
        private set
        {
            // Assigning the same value raises nothing, so adding or subtracting 0 is silent.
            if (gold != value)
            {
                gold = value;
                OnUpdated();
            }
        }
    }

    public int Cash
    {
        get { return cash; }
        private set
        {
            if (cash != value)
            {
                cash = value;
                OnUpdated();
            }
        }
    }

    public int GloryPoints
    {
        get { return gloryPoints; }
        private set
        {
            if (gloryPoints != value)
            {
                gloryPoints = value;
                OnUpdated();
            }
        }
    }

    public void Set(int gold, int cash, int gloryPoints)
    {
        // The deltas are only tested against zero: from 90, 5, 0, Set(100, 5, 0) raises one
        // Updated; Set(90, 5, 0) raises none.
        var goldDelta = this.gold - gold;
        var cashDelta = this.cash - cash;
        var gloryPointsDelta = this.gloryPoints - gloryPoints;

        // Fields are written directly, bypassing the setters, so three changes give one
        // notification, not three.
        this.gold = gold;
        this.cash = cash;
        this.gloryPoints = gloryPoints;

        if (goldDelta != 0 || cashDelta != 0 || gloryPointsDelta != 0)
        {
            OnUpdated();
        }
    }

    public void Add(int gold, int cash, int gloryPoints)
    {
        Set(this.gold + gold, this.cash + cash, this.gloryPoints + gloryPoints);
    }

    public void SetGold(int goldAmount)
    {
        this.Gold = goldAmount;
    }

    public void AddGold(int gold)
    {
        this.Gold += gold;
    }

    public void AddCash(int cash)
    {
        this.Cash += cash;
    }

    public void SubtractGold(int gold)
    {
        // No lower bound is enforced; subtracting more than is held leaves a negative amount.
        this.Gold -= gold;
    }

    public void SubtractCash(int cash)
    {
        this.Cash -= cash;
    }

    public void SetGloryPoints(int gloryPointsAmount)
    {
        this.GloryPoints = gloryPointsAmount;
    }

    public void AddGloryPoints(int gloryPointsAmount)
    {
        this.GloryPoints += gloryPointsAmount;
    }

    public void SubtractGloryPoints(int gloryPointsAmount)
    {
        this.GloryPoints -= gloryPointsAmount;
    }

    private void OnUpdated()
    {
        // With no subscribers Updated is null and nothing is raised.
        if (Updated != null)
        {
            Updated();
        }
    }
}
