/*
 * Orientation values with explicit, non-contiguous numbers, starting at Unspecified = -1.
 */
namespace BusStop.Pages;
public enum Orientations { Unspecified = -1, Landscape=0, Portrait = 1,ReverseLandscape=8,ReversePortrait = 9}
