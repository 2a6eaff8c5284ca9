/*
 * Converts between square-spiral indices on an integer grid and the cells they label. Index 1 is
 * the origin; ring k is the border of the square 2k+1 wide, holds 8k cells and ends at index
 * (2k+1)^2 on corner (k, k). GetIndex maps a coordinate to its index, and GetCoordinate reverses
 * it through GetLoopIndex and GetResult; both walk a ring from the cell just below (k, k) down the
 * right edge, then left along the bottom, up the left edge and right along the top.
 */
using UnityEngine;
using System;

public static class HelixArrayCalaculater{
	public static int GetIndex(int x, int y){
		int pointx = System.Math.Abs (x);
		int pointy = System.Math.Abs (y);
		int maxPoint = System.Math.Max (pointx, pointy);
		int edgePoints = GetEdgeCount (maxPoint);
		int x1p = edgePoints * edgePoints;
		int x1p2 = x1p - (edgePoints - 1);
		int x1n2 = x1p2 - (edgePoints - 1);
		int x1n = x1n2 - (edgePoints - 1);
		WorldCoordinate p1 = new WorldCoordinate(maxPoint, maxPoint);
		WorldCoordinate p2 = new WorldCoordinate(-maxPoint, maxPoint);
		WorldCoordinate p4 = new WorldCoordinate(-maxPoint, -maxPoint);
		WorldCoordinate p5 = new WorldCoordinate(maxPoint, -maxPoint);
		if (pointx == pointy) {
			if (x == 0) {
				return 1;
			} else if (x > 0 && y > 0) {
				return x1p;
			} else if (x > 0 && y < 0) {
				return x1n;
			} else if (x < 0 && y < 0) {
				return x1n2;
			} else if (x < 0 && y > 0) {
				return x1p2;
			}
		} else {
			if (pointx > pointy) {
				if (x > 0) {
					// Example on ring 1: (1,0) gives x1n - (0 - (-1)) = 3 - 1 = 2, the first cell
					// after the origin.
					return x1n - (y - p5.Y);
				} else {
					return x1p2 - (p2.Y - y);
				}
			} else {
				if (y > 0) {
					return x1p - (p1.X - x);
				} else {
					return x1n2 - (x - p4.X);
				}
			}
		}

		throw new IndexOutOfRangeException ("should not go here.");
	}

	public static WorldCoordinate GetCoordinate(int index){
		WorldCoordinate result;
		result = new WorldCoordinate ();
		int loopIndex = GetLoopIndex (index);
		if (loopIndex == 0) {
			return result;
		}
		result = GetResult (index, loopIndex);
		return result;
	}

	public static int GetLoopIndex(int index){
		// Example: index 2 gives ceil((1.414 - 1) / 2) = 1, and index 1 gives ceil(0) = 0, the
		// origin.
		float calcValue = (Mathf.Sqrt (index) - 1f) / 2f;
		return Mathf.CeilToInt (calcValue);
	}

	public static int GetLoopSum(int loopIndex){
		return (2 * loopIndex + 1) * (2 * loopIndex + 1);
	}

	public static int GetEdgeCount(int loopIndex){
		return 2 * loopIndex + 1;
	}

	public static int GetLoopCount(int loopIndex){
		if (loopIndex == 0) {
			return 1;
		}
		return loopIndex * 8;
	}

	private static WorldCoordinate GetResult(int index, int loopIndex){
		WorldCoordinate result;
		result = new WorldCoordinate ();
		int currentloopSum = GetLoopSum (loopIndex - 1);
		int valueIndex = index - currentloopSum;
		int loopCount = GetLoopCount (loopIndex);
		// Example: index 4 on ring 1 has valueIndex 3, loopCount 8, quarter 12 / 8 = 1 and value 3
		// % 2 = 1, giving (0, -1). Quarter 4 occurs only for the ring's last cell, valueIndex 8k,
		// which gives value 0 and so lands on (k, k).
		int quarter = (valueIndex * 4) / loopCount;
		int step = (int)(loopCount * 0.25f);
		int value = valueIndex % step;
		switch (quarter) {
		case 0:
		case 4:
			result.X = loopIndex;
			result.Y = loopIndex - value;
			break;
		case 1:
			result.X = loopIndex - value;
			result.Y = -loopIndex;
			break;
		case 2:
			result.X = -loopIndex;
			result.Y = -loopIndex + value;
			break;
		case 3:
			result.X = -loopIndex + value;
			result.Y = loopIndex;
			break;
		default:
			break;
		}
		return result;
	}



}
