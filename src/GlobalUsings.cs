global using ASObject = System.Collections.Generic.Dictionary<string, object>;
