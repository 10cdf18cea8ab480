/*
 * Reports whether a message is new. The same text seen in the same or the previous frame counts as
 * a repeat, and every call records the message and frame.
 */
using System;
using UnityEngine;

public class LogCollapser
{
  private int lastLogFrameCount = -1;
  private string lastLog = string.Empty;

  public LogCollapser()
  {
  }

  public bool IsNewLog(string msg)
  {
    var doubleFrameCount = Time.frameCount - lastLogFrameCount <= 1;
    var isLogCollapsed = doubleFrameCount && lastLog.Equals(msg);
    lastLogFrameCount = Time.frameCount;
    lastLog = msg;
    return !isLogCollapsed;
  }
}
