// Stand-in for the maker's framework Vo (not published): the render order of a MeshGenerator (global namespace):
// the sorting layer's name and the order within it. Nothing is drawn here, so it only keeps these values.
using System;

[Serializable]
public class RenderOrder
{
    public string sortingLayer = "Default";
    public int orderInLayer;
}
