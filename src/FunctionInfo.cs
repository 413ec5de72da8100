using System;

/// <summary>
/// 函数类信息
/// </summary>
public class FunctionClassInfo : Attribute
{
    public string Name;
    public string Type;
    public string Text;
}

/// <summary>
/// 函数信息
/// </summary>
public class FunctionInfoAttribute : FunctionClassInfo
{
}
