/*
 * A command-line tool that edits one Visual Studio toolbox tab by automating a DTE instance. It
 * reads the tab name, a delete flag, items to remove and one item to add from the arguments. It
 * then starts Visual Studio 7.1 or the class named by DTE_TYPE, finds or creates the tab, and
 * either deletes the tab or removes and adds items. Finally it closes the toolbox window, saving
 * changes, and quits the instance. Any exception is printed and the instance is still shut down.
 */
using System;
using System.Collections;

namespace ToolboxManager71
{
    class ToolboxManager
    {
        /// <summary>
        /// Modify the toolbox for VS.NET 
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            EnvDTE.DTE objDTE = null;
            try
            {
                // parse the command line params
                string tabToModify = "";
                bool deleteTab = false;
                string itemToAdd = "";
                ArrayList itemsToRemove = new ArrayList();
                foreach (string s in args)
                {
                    // Flags are matched case-insensitively on their first two characters, so an
                    // argument shorter than two characters throws and ends in the catch block.
                    switch (s.ToLower().Substring(0, 2))
                    {
                        case "-t":
                            // Substring(3) skips the flag and one separator character, so
                            // "-t:MyTab" gives "MyTab".
                            tabToModify = s.Substring(3);
                            break;
                        case "-d":
                            deleteTab = true;
                            break;
                        case "-a":
                            itemToAdd = s.Substring(3);
                            break;
                        case "-r":
                            // Each -r adds another name, while a repeated -t or -a keeps only the
                            // last value.
                            itemsToRemove.Add(s.Substring(3));
                            break;
                        default:
                            break;

                    }
                }

                // DTE_TYPE, when set, names a class to use in place of Visual Studio.
                string dteType = Environment.GetEnvironmentVariable("DTE_TYPE");
                // Passing true makes GetType throw when the DTE_TYPE name cannot be resolved,
                // rather than returning null.
                Type ToolType = dteType != null ? System.Type.GetType(dteType, true) : System.Type.GetTypeFromProgID("VisualStudio.DTE.7.1");
                // The as cast yields null if the object is not a DTE, and the next line then
                // throws into the catch block.
                objDTE = System.Activator.CreateInstance(ToolType) as EnvDTE.DTE;
                EnvDTE.Window tbWindow = objDTE.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);
                EnvDTE.ToolBox tb = (EnvDTE.ToolBox) tbWindow.Object;
                EnvDTE.ToolBoxTabs tabs = tb.ToolBoxTabs;
                EnvDTE.ToolBoxTab aTab = null;

                // make sure that the properties window is open.
                objDTE.ExecuteCommand("View.PropertiesWindow", string.Empty);


                // find the tab
                bool tabFound = false;
                // The ToolBoxTabs collection is indexed from 1, hence the Count+1 bound.
                for (int i = 1; i < tabs.Count+1; i++)
                {
                    aTab  = tabs.Item(i);
                    if (aTab.Name == tabToModify)
                    {
                        Console.WriteLine("Found tab...");
                        tabFound = true;
                        break;
                    }
                }

                // If the tab is not found, it is created even when -d was given, so deleteTab has
                // no effect then.
                if (tabFound)
                {
                    if (deleteTab)
                    {
                        // if the tab was found, and it should be deleted, then delete it
                        Console.WriteLine("Deleting tab...");
                        // Deleting returns early, so any -r or -a arguments are ignored.
                        aTab.Delete();
                        tbWindow.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);
                        objDTE.Quit();
                        return;
                    }
                }
                else
                {
                    Console.WriteLine("Creating tab...");
                    aTab = tabs.Add(tabToModify);
                }

                // always activate
                aTab.Activate();
                
                aTab.ToolBoxItems.Item(1).Select();

                // remove any items from the toolbox tab
                foreach (string removeit in itemsToRemove)
                {
                    Console.WriteLine("Removing item {0}...", removeit);

                    // do this directly, rather than from a foreach
                    // loop, because the Count decreases with each
                    // deletion.
                    int r = aTab.ToolBoxItems.Count;
                    Console.WriteLine("{0} items", r);
                    // Because every match is deleted, all items sharing a removed name go, not
                    // just the first.
                    for (int i=r; i>0; i--)
                    {
                        Console.WriteLine("Enumerating item {0}: {1}", i, aTab.ToolBoxItems.Item(i).Name);
                        if (aTab.ToolBoxItems.Item(i).Name == removeit)
                        {
                            Console.WriteLine("Found: {0}. Deleting...", aTab.ToolBoxItems.Item(i).Name);
                            aTab.ToolBoxItems.Item(i).Select();
                            Console.WriteLine("Selected");
                            aTab.ToolBoxItems.Item(i).Delete();
                            Console.WriteLine("Deleted");
                        }
                    }
                }

                // add a component or other item
                if (itemToAdd.Length > 0)
                {
                    Console.WriteLine("Adding {0}...", itemToAdd);
                    // The item is added only when -a gave a non-empty value, after all removals.
                    aTab.ToolBoxItems.Add("", itemToAdd, EnvDTE.vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent);
                }
    
                // done
                tbWindow.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);
                objDTE.Quit();
            }
            catch(Exception exc)
            {
                 Console.WriteLine("Error. {0}", exc.Message);
                 // objDTE stays null if creating the instance failed, so there is nothing to quit
                 // then.
                 if (objDTE != null) objDTE.Quit();
            }

        }
    }
}
