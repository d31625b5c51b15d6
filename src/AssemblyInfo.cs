// The product name that Application.ProductName reports: the Run value's name and the message boxes' caption.
[assembly: System.Reflection.AssemblyProduct(Data.Constants.TITLE)]
