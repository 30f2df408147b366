/*
 * Carries the outcome of a finished ad: whether its call-to-action was clicked, whether the view
 * completed, and the time watched against the total duration.
 */
using System;

public class AdFinishedEventArgs : EventArgs
{

	#region Constructors

	public AdFinishedEventArgs()
	{ }

    #endregion Constructors


    #region Properties
    public bool WasCallToActionClicked
    {
        get;
        set;
    }
    public bool IsCompletedView
    {
        get; set;
    }

    public double TimeWatched
    {
        get;
        set;
    }

    public double TotalDuration
    {
        get;
        set;
    }
    #endregion Properties
}
