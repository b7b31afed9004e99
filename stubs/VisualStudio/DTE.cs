// A plain stand-in for Visual Studio .NET 2003 that holds nothing but its toolbox, kept in toolbox.txt in the current
// folder: a line a tab, its name and its items' names, tab-separated. Only what ToolboxManager calls does anything.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using EnvDTE;

namespace VisualStudio;

public class DTE : EnvDTE.DTE
{
    public static bool Running;
    public DTE() => Running = true;
    public Windows Windows { get; } = new ToolWindow();
    /// <summary>
    /// Does nothing in this stub, whereas Visual Studio runs the named command with the given
    /// arguments.
    /// </summary>
    public void ExecuteCommand(string CommandName, string CommandArgs) { }
    /// <summary>
    /// Only clears Running here, where Visual Studio closes the environment.
    /// </summary>
    public void Quit() => Running = false;
    EnvDTE.DTE EnvDTE.DTE.DTE => null;
    public object GetObject(string Name) => null;
    public wizardResult LaunchWizard(string VSZFile, ref object[] ContextParams) => default;
    public Window OpenFile(string ViewKind, string FileName) => null;
    public string SatelliteDllPath(string Path, string Name) => null;
    public Document ActiveDocument { get; }
    public object ActiveSolutionProjects { get; }
    public Window ActiveWindow { get; }
    public AddIns AddIns { get; }
    public EnvDTE.DTE Application { get; }
    public object CommandBars { get; }
    public string CommandLineArguments { get; }
    public Commands Commands { get; }
    public ContextAttributes ContextAttributes { get; }
    public Debugger Debugger { get; }
    public vsDisplay DisplayMode { get; set; }
    public Documents Documents { get; }
    public string Edition { get; }
    public Events Events { get; }
    public string FileName { get; }
    public Find Find { get; }
    public string FullName { get; }
    public Globals Globals { get; }
    public bool get_IsOpenFile(string ViewKind, string FileName) => default;
    public ItemOperations ItemOperations { get; }
    public int LocaleID { get; }
    public Macros Macros { get; }
    public EnvDTE.DTE MacrosIDE { get; }
    public Window MainWindow { get; }
    public vsIDEMode Mode { get; }
    public string Name { get; }
    public ObjectExtenders ObjectExtenders { get; }
    public Properties get_Properties(string Category, string Page) => null;
    public string RegistryRoot { get; }
    public SelectedItems SelectedItems { get; }
    public Solution Solution { get; }
    public SourceControl SourceControl { get; }
    public StatusBar StatusBar { get; }
    public bool SuppressUI { get; set; }
    public UndoContext UndoContext { get; }
    public bool UserControl { get; set; }
    public string Version { get; }
    public WindowConfigurations WindowConfigurations { get; }
}

public class ToolWindow : ArrayList, Windows, Window, ToolBox, ToolBoxTabs
{
    public ToolWindow()
    {
        if (File.Exists("toolbox.txt"))
            foreach (string line in File.ReadAllLines("toolbox.txt"))
                Add(new Tab(this, line.Split('\t')));
    }

    /// <summary>
    /// Every index gives this same window in this stub, whereas Visual Studio looks the window up
    /// by its index.
    /// </summary>
    Window Windows.Item(object index) => this;
    public object Object => this;
    public ToolBoxTabs ToolBoxTabs => this;
    ToolBoxTab ToolBoxTabs.Item(object index) => (ToolBoxTab)this[(int)index - 1];

    ToolBoxTab ToolBoxTabs.Add(string Name)
    {
        Tab tab = new Tab(this, new[] { Name, "Pointer" });
        Add(tab);
        return tab;
    }

    public void Close(vsSaveChanges SaveChanges)
    {
        if (SaveChanges == vsSaveChanges.vsSaveChangesYes)
            File.WriteAllLines("toolbox.txt", this.Cast<Tab>().Select(tab =>
                string.Join("\t", new[] { tab.Name }.Concat(tab.Cast<string>()))));
    }

    public EnvDTE.DTE DTE { get; }
    EnvDTE.DTE Windows.Parent => null;
    Window ToolBox.Parent => null;
    ToolBox ToolBoxTabs.Parent => null;
    public ToolBoxTab ActiveTab { get; }
    public Window CreateLinkedWindowFrame(Window Window1, Window Window2, vsLinkedWindowType Link) => null;
    public Window CreateToolWindow(AddIn AddInInst, string ProgID, string Caption, string GuidPosition, ref object DocObj) => null;
    public void Activate() { }
    public void Attach(IntPtr lWindowHandle) { }
    public void Detach() { }
    public void SetFocus() { }
    public void SetKind(vsWindowType eKind) { }
    public void SetSelectionContainer(ref object[] Objects) { }
    public void SetTabPicture(object Picture) { }
    public bool AutoHides { get; set; }
    public string Caption { get; set; }
    public Windows Collection { get; }
    public ContextAttributes ContextAttributes { get; }
    public Document Document { get; }
    public object get_DocumentData(string bstrWhichData) => null;
    public int Height { get; set; }
    public IntPtr HWnd { get; }
    public bool IsFloating { get; set; }
    public string Kind { get; }
    public int Left { get; set; }
    public bool Linkable { get; set; }
    public Window LinkedWindowFrame { get; }
    public LinkedWindows LinkedWindows { get; }
    public string ObjectKind { get; }
    public Project Project { get; }
    public ProjectItem ProjectItem { get; }
    public object Selection { get; }
    public int Top { get; set; }
    public vsWindowType Type { get; }
    public bool Visible { get; set; }
    public int Width { get; set; }
    public vsWindowState WindowState { get; set; }
}

public class Tab(ToolWindow window, string[] names) : ArrayList(names.Skip(1).ToArray()), ToolBoxTab, ToolBoxItems
{
    public string Name { get; set; } = names[0];
    public ToolBoxItems ToolBoxItems => this;
    public void Delete() => window.Remove(this);
    /// <summary>
    /// Empty here, unlike Visual Studio, which makes the tab the active one.
    /// </summary>
    public void Activate() { }
    ToolBoxItem ToolBoxItems.Item(object index) => new Item(this, (int)index - 1);

    ToolBoxItem ToolBoxItems.Add(string Name, object Data, vsToolBoxItemFormat Format)
    {
        foreach (Type type in Assembly.LoadFrom((string)Data).GetExportedTypes())
            if (type.IsClass && !type.IsAbstract && typeof(IComponent).IsAssignableFrom(type))
                Add(type.Name);
        // Gives null in this stub, unlike Visual Studio, whose Add returns the ToolBoxItem it
        // added.
        return null;
    }

    public EnvDTE.DTE DTE { get; }
    public ToolBoxTabs Collection { get; }
    public bool ListView { get; set; }
    public ToolBoxTab Parent { get; }
    public ToolBoxItem SelectedItem { get; }
}

// An item is its place in its tab.
public class Item(Tab tab, int index) : ToolBoxItem
{
    public string Name { get => (string)tab[index]; set => tab[index] = value; }
    public void Delete() => tab.RemoveAt(index);
    public void Select() { }
    public EnvDTE.DTE DTE { get; }
    public ToolBoxItems Collection { get; }
}
