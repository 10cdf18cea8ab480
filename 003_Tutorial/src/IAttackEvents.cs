/*
 * Two attack events: one when attacking starts and one at the attacking moment itself.
 */
using System;

public interface IAttackEvents
{
    event Action StartAttacking;

    event Action Attacking;
}
