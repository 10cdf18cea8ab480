/*
 * Builds sprite names by joining a fixed prefix with an enum's name, and orders soldier classes by
 * their numeric enum value.
 */
using System;
using Dranera.Troopers.Common;
using UnityEngine;

public static class SoldierUtils
{
	private const string SOLDIER_CLASS_ICON_NAME_PREFIX = "SoldierClass";
	private const string SOLDIER_RANK_ICON_NAME_PREFIX = "SoldierRank";
	private const string SOLDIER_STAT_ICON_NAME_PREFIX = "SoldierStat";

	public static string GetSpriteName(this SoldierRank rank)
	{
		return SOLDIER_RANK_ICON_NAME_PREFIX + rank;
	}

	public static string GetSpriteName(this SoldierStat stat)
	{
		return SOLDIER_STAT_ICON_NAME_PREFIX + stat;
	}

	public static string GetSpriteName(this SoldierClass soldierClass)
	{
		return SOLDIER_CLASS_ICON_NAME_PREFIX + soldierClass;
	}

	public static string GetTrooperAvatarSpriteName(this SoldierSignature soldierSignature)
	{
		// Joins class and rarity by name but specialization as its number, so a specialization
		// value of 2 contributes the digit 2.
		return String.Format("{0}{1}{2}", soldierSignature.Class, soldierSignature.Rarity, (int)soldierSignature.Specialization);
	}

	public static int Compare(SoldierClass soldierClass1, SoldierClass soldierClass2)
	{
		var value1 = GetSoldierClassOrder(soldierClass1);
		var value2 = GetSoldierClassOrder(soldierClass2);
		// Returns a negative, zero or positive value as class1 sorts before, equal to or after
		// class2.
		return value1.CompareTo(value2);
	}

	private static int GetSoldierClassOrder(SoldierClass soldierClass)
	{
		return (int)soldierClass;
	}
}
