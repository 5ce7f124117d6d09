// namespaces that only `using` lines name
namespace DNHelper { }
namespace CEWeb { }
namespace Car.logic { }
namespace Car.Model { }
namespace Book.SqlDAL { }
