/*
 * Walks a copied list of entities one step at a time, tracks the current index, and raises
 * MovedForward or MovedBackward after each successful step.
 */
using System;
using System.Collections.Generic;

public class EntitySwitcher<T>
{
	public event Action<T> MovedForward;

	public event Action<T> MovedBackward;

	private T currentEntity;

	private IList<T> entityCollection;

	private int currentIndex;

	public EntitySwitcher(IEnumerable<T> entityCollection)
	{
		this.entityCollection = new List<T>(entityCollection);
	}

	public T CurrentEntity
	{
		get
		{
			return currentEntity;
		}

		set
		{
			currentEntity = value;
			// IndexOf finds the first equal entry; a value that is not in the list gives -1, after
			// which CanMoveBackward is false and MoveForward goes to index 0.
			currentIndex = GetEntityIndex(value);
		}
	}

	public bool CanMoveForward
	{
		// Example: with 3 entities, index 2 is the last one, because 2 < 2 is false.
		get { return currentIndex < entityCollection.Count - 1; }
	}

	public bool CanMoveBackward
	{
		get { return currentIndex > 0; }
	}

	public void MoveForward()
	{
		if (CanMoveForward)
		{
			currentIndex++;
			currentEntity = entityCollection[currentIndex];
			OnMoveForward(currentEntity);
		}
	}

	public void MoveBackward()
	{
		if (CanMoveBackward)
		{
			currentIndex--;
			currentEntity = entityCollection[currentIndex];
			OnMoveBackward(currentEntity);
		}
	}

	private int GetEntityIndex(T entity)
	{
		return entityCollection.IndexOf(entity);
	}

	private void OnMoveForward(T entity)
	{
		if (MovedForward != null)
		{
			MovedForward(entity);
		}
	}

	private void OnMoveBackward(T entity)
	{
		if (MovedBackward != null)
		{
			MovedBackward(entity);
		}
	}
}
