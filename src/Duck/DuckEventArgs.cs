/*
 * Event data holding the DuckManager that raised a duck event, set once in the constructor.
 */
using System;

public class DuckEventArgs: EventArgs
{
    public DuckEventArgs(DuckManager manager) {
        Manager = manager;
    }

    private DuckManager Manager { get; set; }
}
