// Namespaces that the files' using lines name and that hold no type.
namespace Calvetix.XB.Epma.Mathematics { }
namespace Calvetix.XB.Epma.Data.Common { }
namespace Calvetix.XB.Epma.Data.SIProps { }
namespace Calvetix.XB.Epma.ResourcesMessage { }
namespace Calvetix.XB.Epma.Graph.Property { }
namespace Calvetix.XB.Epma.Foundation { }
namespace Calvetix.XB.Epma.Component.EpmaControl { }
