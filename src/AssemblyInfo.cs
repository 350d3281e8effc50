using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("qna")]
[assembly: AssemblyVersion("1.1.0.0")]
[assembly: InternalsVisibleTo("QNA.Tests")]
