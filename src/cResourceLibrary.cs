/*
 * Listener manager with no behaviour of its own beyond cBaseListenerManager.
 */
using ElneRex;

public class cResourceLibrary : cBaseListenerManager
{
}
