// Stand-in for the JNI surface of Mono.Android and Java.Interop (JNIEnv, JniPeerMembers, JniObjectReference,
// TypeManager, RegisterAttribute...) that the VR binding code calls. There is no JVM here: JavaVM below keeps the
// "Java objects" in a handle table, and the Java classes the bindings reach are written in C# (see JavaClassAttribute,
// VrWidgets.cs). Calls from Java into managed overrides go through the bindings' own connector methods, as on a device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    /// <summary>Resource ids are final at build time here; nothing to update.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    /// <summary>Peer members of Xamarin.Android bindings.</summary>
    public class XAPeerMembers : Java.Interop.JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public static class JNINativeWrapper
    {
        /// <summary>On a device this wraps the delegate with exception marshalling; here the VM calls it directly.</summary>
        public static Delegate CreateDelegate(Delegate dlg) { return dlg; }
    }

    /// <summary>A JNI argument of the old (JNIEnv) style.</summary>
    public struct JValue
    {
        internal readonly object Value;
        public JValue(bool value) { Value = value; }
        public JValue(int value) { Value = value; }
        public JValue(long value) { Value = value; }
        public JValue(float value) { Value = value; }
        public JValue(double value) { Value = value; }
        public JValue(IntPtr value) { Value = value; }
        public JValue(IJavaObject value) { Value = value == null ? IntPtr.Zero : value.Handle; }
    }

    /// <summary>The JNI calls of the old binding style, answered by the stand-in VM.</summary>
    public static class JNIEnv
    {
        public static IntPtr FindClass(string classname) { return Java.Interop.JavaVM.FindClass(classname).Handle; }

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
            {
                cachedJniClassHandle = FindClass(classname);
            }
            return cachedJniClassHandle;
        }

        /// <summary>
        /// Every call adds a new id, even for a name and signature already looked up, and neither
        /// the class handle nor the method's existence is checked. JNI's GetMethodID throws
        /// NoSuchMethodError at lookup time. Here a missing method shows up only when it is called,
        /// as the RuntimeException whose message starts with java.lang.NoSuchMethodError that
        /// CallNonvirtual throws.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) { return Java.Interop.JavaVM.GetMethodId(kls, name, signature); }

        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] parameters)
        {
            return Java.Interop.JavaVM.NewObject(Java.Interop.JavaVM.ClassOf(type), jniCtorSignature);
        }

        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] parameters)
        {
            return Java.Interop.JavaVM.NewObject(Java.Interop.JavaVM.ClassByHandle(jclass), Java.Interop.JavaVM.Method(constructorId).Signature);
        }

        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] parameters)
        {
            Java.Interop.JavaVM.Construct(instance, parameters.Select(p => p.Value).ToArray());
        }

        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] parameters)
        {
            Java.Interop.JavaVM.Construct(instance, parameters.Select(p => p.Value).ToArray());
        }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parameters)
        {
            var m = Java.Interop.JavaVM.Method(jmethod);
            Java.Interop.JavaVM.CallVirtual(jobject, m.Name, m.Signature, parameters.Select(p => p.Value).ToArray());
        }

        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parameters)
        {
            var m = Java.Interop.JavaVM.Method(jmethod);
            Java.Interop.JavaVM.CallNonvirtual(jobject, Java.Interop.JavaVM.ClassByHandle(jclass), m.Name, m.Signature, parameters.Select(p => p.Value).ToArray());
        }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parameters)
        {
            var m = Java.Interop.JavaVM.Method(jmethod);
            return Java.Interop.JavaVM.AsHandle(Java.Interop.JavaVM.CallVirtual(jobject, m.Name, m.Signature, parameters.Select(p => p.Value).ToArray()));
        }

        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parameters)
        {
            var m = Java.Interop.JavaVM.Method(jmethod);
            return Java.Interop.JavaVM.AsHandle(Java.Interop.JavaVM.CallNonvirtual(jobject, Java.Interop.JavaVM.ClassByHandle(jclass), m.Name, m.Signature, parameters.Select(p => p.Value).ToArray()));
        }

        /// <summary>
        /// Field ids share the method-id table, and nothing checks that the field exists. The value
        /// is stored by name in the instance's Fields dictionary, so two classes of one hierarchy
        /// with a field of the same name share one slot. In JNI, each field gets its own id.
        /// </summary>
        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig) { return Java.Interop.JavaVM.GetMethodId(jclass, name, sig); }

        public static int GetIntField(IntPtr jobject, IntPtr jfieldID)
        {
            return Convert.ToInt32(Java.Interop.JavaVM.Instance(jobject).GetField(Java.Interop.JavaVM.Method(jfieldID).Name) ?? 0);
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, int val)
        {
            Java.Interop.JavaVM.Instance(jobject).Fields[Java.Interop.JavaVM.Method(jfieldID).Name] = val;
        }

        /// <summary>
        /// Gives the object's own handle rather than the new local reference Mono.Android makes.
        /// That handle is not in the local table, so a later DeleteLocalRef on it does nothing and
        /// the object stays registered.
        /// </summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value) { return value == null ? IntPtr.Zero : value.Handle; }

        public static IntPtr NewString(string text) { return text == null ? IntPtr.Zero : Java.Interop.JavaVM.NewLocal(new Java.Lang.String(text)); }

        /// <summary>
        /// The transfer argument is ignored, here and in GetArray: the handle stays usable, and a
        /// local made by NewString or NewArray is kept until DeleteLocalRef. Mono.Android releases
        /// the reference when ownership is transferred.
        /// </summary>
        public static string GetString(IntPtr value, JniHandleOwnership transfer) { return Java.Interop.JavaVM.GetObject<Java.Lang.Object>(value)?.ToString(); }

        public static IntPtr NewArray(float[] array) { return array == null ? IntPtr.Zero : Java.Interop.JavaVM.NewLocal(new Java.Interop.JavaArray((float[])array.Clone())); }

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            var a = Java.Interop.JavaVM.GetObject<Java.Interop.JavaArray>(array_ptr);
            return a == null ? null : (Array)a.Items.Clone();
        }

        /// <summary>
        /// Both overloads copy only as many items as the shorter array holds, so a length mismatch
        /// is silently truncated. JNI's array-region copies throw an index-out-of-bounds error when
        /// the Java array is shorter than the requested range.
        /// </summary>
        public static void CopyArray(float[] src, IntPtr dest)
        {
            var a = Java.Interop.JavaVM.GetObject<Java.Interop.JavaArray>(dest);
            Array.Copy(src, a.Items, Math.Min(src.Length, a.Items.Length));
        }

        public static void CopyArray(IntPtr src, float[] dest)
        {
            var a = Java.Interop.JavaVM.GetObject<Java.Interop.JavaArray>(src);
            Array.Copy(a.Items, dest, Math.Min(dest.Length, a.Items.Length));
        }

        public static void DeleteLocalRef(IntPtr jobject) { Java.Interop.JavaVM.DeleteLocal(jobject); }
    }
}

namespace Java.Interop
{
    public interface IJavaPeerable
    {
        JniObjectReference PeerReference { get; }
        JniPeerMembers JniPeerMembers { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
        public bool IsValid => Handle != IntPtr.Zero;
    }

    /// <summary>A Java class as the bindings see it.</summary>
    public sealed class JniType
    {
        internal JniType(string name) { Name = name; }
        public string Name { get; }
        public JniObjectReference PeerReference => new JniObjectReference(JavaVM.FindClass(Name).Handle);
    }

    /// <summary>One JNI argument (what the bindings stackalloc).</summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] readonly bool z;
        [FieldOffset(0)] readonly int i;
        [FieldOffset(0)] readonly long j;
        [FieldOffset(0)] readonly float f;
        [FieldOffset(0)] readonly double d;
        [FieldOffset(0)] readonly IntPtr l;

        public JniArgumentValue(bool value) : this() { z = value; }
        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(long value) : this() { j = value; }
        public JniArgumentValue(float value) : this() { f = value; }
        public JniArgumentValue(double value) : this() { d = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }

        internal object As(char kind)
        {
            switch (kind)
            {
                case 'Z': return z;
                case 'I': case 'S': case 'B': case 'C': return i;
                case 'J': return j;
                case 'F': return f;
                case 'D': return d;
                default: return l;
            }
        }
    }

    /// <summary>The member table of a bound Java class.</summary>
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerType = new JniType(jniPeerTypeName);
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
        }

        public JniType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }

        /// <summary>A binding type itself is called virtually; a managed subclass calls the Java method of its bound class non-virtually.</summary>
        internal JavaClass StartClassFor(IJavaPeerable self)
        {
            return JavaVM.ClassOf(JavaVM.BoundType(self.GetType()));
        }

        internal static unsafe object[] Unpack(string encodedMember, JniArgumentValue* args, out string name, out string signature)
        {
            int dot = encodedMember.IndexOf('.');
            name = encodedMember.Substring(0, dot);
            signature = encodedMember.Substring(dot + 1);
            var kinds = JavaVM.ParameterKinds(signature);
            var values = new object[kinds.Length];
            for (int n = 0; n < kinds.Length && args == null; n++)
            {
                values[n] = kinds[n] == 'L' || kinds[n] == '[' ? (object)IntPtr.Zero : 0;
            }
            for (int n = 0; n < kinds.Length && args != null; n++)
            {
                values[n] = args[n].As(kinds[n]);
            }
            return values;
        }
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;
        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            return new JniObjectReference(JavaVM.NewObject(JavaVM.ClassOf(declaringType), constructorSignature));
        }

        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
        {
            JavaVM.Construct(self.PeerReference.Handle, JniPeerMembers.Unpack("<init>." + constructorSignature, parameters, out _, out _));
        }

        object Invoke(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters, bool isAbstract)
        {
            var args = JniPeerMembers.Unpack(encodedMember, parameters, out var name, out var signature);
            if (isAbstract)
            {
                return JavaVM.CallVirtual(self.PeerReference.Handle, name, signature, args);
            }
            return JavaVM.CallNonvirtual(self.PeerReference.Handle, members.StartClassFor(self), name, signature, args);
        }

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { Invoke(encodedMember, self, parameters, false); }
        public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { return Convert.ToInt32(Invoke(encodedMember, self, parameters, false)); }
        public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { return Convert.ToInt64(Invoke(encodedMember, self, parameters, false)); }
        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { return Convert.ToBoolean(Invoke(encodedMember, self, parameters, false)); }
        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { return new JniObjectReference(JavaVM.AsHandle(Invoke(encodedMember, self, parameters, false))); }
        public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { Invoke(encodedMember, self, parameters, true); }
        public long InvokeAbstractInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { return Convert.ToInt64(Invoke(encodedMember, self, parameters, true)); }
        public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { return new JniObjectReference(JavaVM.AsHandle(Invoke(encodedMember, self, parameters, true))); }
    }

    public static class JavaObjectExtensions
    {
        /// <summary>The same Java object seen as another binding type.</summary>
        public static TResult JavaCast<TResult>(this Android.Runtime.IJavaObject instance) where TResult : class, Android.Runtime.IJavaObject
        {
            if (instance == null || instance is TResult)
            {
                return instance as TResult;
            }
            // No Java instance-of check is made. When no binding type of the object's class fits,
            // Wrap falls back to TResult itself or its Invoker, so a cast to an unrelated type
            // gives a wrapper instead of the InvalidCastException Mono.Android throws. Here the
            // exception comes only when no type with an (IntPtr, JniHandleOwnership) constructor
            // is found.
            return JavaVM.Wrap<TResult>(instance.Handle) ?? throw new InvalidCastException("Unable to convert instance of type '" + instance.GetType().FullName + "' to type '" + typeof(TResult).FullName + "'.");
        }
    }

    /// <summary>Java package → managed type lookups registered by the binding assemblies (their __TypeRegistrations).</summary>
    public static class TypeManager
    {
        static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (TypeManager.packages)
            {
                for (int n = 0; n < packages.Length; n++)
                {
                    TypeManager.packages[packages[n]] = lookups[n];
                }
            }
        }

        /// <summary>Finds "javaType:Managed.Type" in the mappings and gives the managed name.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            foreach (var m in mappings)
            {
                int colon = m.IndexOf(':');
                if (colon > 0 && string.CompareOrdinal(m, 0, javaType, 0, colon) == 0 && colon == javaType.Length)
                {
                    return m.Substring(colon + 1).Replace('/', '+');
                }
            }
            return null;
        }

        internal static Type Lookup(string javaType)
        {
            int slash = javaType.LastIndexOf('/');
            if (slash < 0)
            {
                return null;
            }
            Converter<string, Type> lookup;
            lock (packages)
            {
                packages.TryGetValue(javaType.Substring(0, slash), out lookup);
            }
            return lookup?.Invoke(javaType);
        }
    }

    /// <summary>Marks a C# class as the Java-side implementation of a Java class.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>A Java class of the stand-in VM.</summary>
    public sealed class JavaClass
    {
        internal JavaClass(string name, IntPtr handle) { Name = name; Handle = handle; }
        public string Name { get; }
        public IntPtr Handle { get; }
        public JavaClass Super { get; internal set; }
        /// <summary>The C# type that implements this class's Java code (null: inherits its super's).</summary>
        public Type Implementation { get; internal set; }
        /// <summary>For a class generated for a managed subclass (an ACW), that managed type.</summary>
        public Type ManagedSubclass { get; internal set; }

        internal Type MostDerivedImplementation()
        {
            for (var c = this; c != null; c = c.Super)
            {
                if (c.Implementation != null)
                {
                    return c.Implementation;
                }
            }
            return typeof(JavaInstance);
        }
    }

    /// <summary>A Java object of the stand-in VM; subclasses (marked [JavaClass]) hold the Java-side code as lowerCamel methods.</summary>
    [JavaClass("java/lang/Object")]
    public class JavaInstance
    {
        public IntPtr Handle { get; internal set; }
        public JavaClass Class { get; internal set; }
        /// <summary>The managed peer (kept alive while the Java object lives).</summary>
        public Java.Lang.Object Peer { get; internal set; }
        public Dictionary<string, object> Fields { get; } = new Dictionary<string, object>();

        internal object GetField(string name) { return Fields.TryGetValue(name, out var v) ? v : null; }

        /// <summary>Calls a method of another Java object virtually (as Java code does).</summary>
        protected static object Call(IntPtr target, string name, string signature, params object[] args)
        {
            return JavaVM.CallVirtual(target, name, signature, args);
        }
    }

    /// <summary>A Java array.</summary>
    public sealed class JavaArray : Java.Lang.Object
    {
        internal JavaArray(float[] items) { Items = items; }
        public float[] Items { get; }
    }

    /// <summary>The stand-in VM: handle tables, classes, method ids and calls.</summary>
    public static class JavaVM
    {
        sealed class MethodId
        {
            public string Name;
            public string Signature;
        }

        internal sealed class MethodRef
        {
            public string Name;
            public string Signature;
        }

        static readonly object gate = new object();
        static long nextHandle = 0x10000;
        static readonly Dictionary<IntPtr, JavaInstance> instances = new Dictionary<IntPtr, JavaInstance>();
        static readonly Dictionary<IntPtr, WeakReference> peers = new Dictionary<IntPtr, WeakReference>();
        static readonly HashSet<IntPtr> locals = new HashSet<IntPtr>();
        static readonly Dictionary<IntPtr, Java.Lang.Object> localPeers = new Dictionary<IntPtr, Java.Lang.Object>();
        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
        static readonly Dictionary<IntPtr, JavaClass> classesByHandle = new Dictionary<IntPtr, JavaClass>();
        static readonly List<MethodRef> methodIds = new List<MethodRef>();
        static Dictionary<string, Type> boundTypes;
        static int sweepAt = 4096;

        static IntPtr NextHandle() { return new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle)); }

        /// <summary>A handle for a managed object made with new (its Java side is created lazily, if ever needed).</summary>
        internal static IntPtr NewPeerHandle(Java.Lang.Object peer)
        {
            var h = NextHandle();
            lock (gate)
            {
                peers[h] = new WeakReference(peer);
                if (peers.Count > sweepAt)
                {
                    // Objects only .NET referenced are gone once collected: drop their entries.
                    foreach (var dead in peers.Where(p => !p.Value.IsAlive).Select(p => p.Key).ToList())
                    {
                        peers.Remove(dead);
                    }
                    sweepAt = Math.Max(4096, peers.Count * 2);
                }
            }
            return h;
        }

        internal static void Bind(IntPtr handle, Java.Lang.Object peer)
        {
            lock (gate)
            {
                if (instances.TryGetValue(handle, out var instance))
                {
                    instance.Peer = peer;
                }
                else
                {
                    peers[handle] = new WeakReference(peer);
                }
            }
        }

        internal static IntPtr NewLocal(Java.Lang.Object value)
        {
            lock (gate)
            {
                locals.Add(value.Handle);
                localPeers[value.Handle] = value;
            }
            return value.Handle;
        }

        internal static void DeleteLocal(IntPtr handle)
        {
            lock (gate)
            {
                if (locals.Remove(handle))
                {
                    localPeers.Remove(handle);
                    peers.Remove(handle);
                }
            }
        }

        internal static IntPtr AsHandle(object value)
        {
            if (value is IntPtr p) return p;
            if (value is Android.Runtime.IJavaObject o) return o.Handle;
            if (value is JavaInstance i) return i.Handle;
            return IntPtr.Zero;
        }

        // ---- classes ----

        public static JavaClass FindClass(string name)
        {
            lock (gate)
            {
                if (classes.Count == 0)
                {
                    foreach (var t in typeof(JavaVM).Assembly.GetTypes())
                    {
                        var a = t.GetCustomAttribute<JavaClassAttribute>();
                        if (a != null)
                        {
                            GetClass(a.Name).Implementation = t;
                        }
                    }
                    foreach (var c in classes.Values.ToList())
                    {
                        var baseImpl = c.Implementation?.BaseType?.GetCustomAttribute<JavaClassAttribute>();
                        c.Super = c.Name == "java/lang/Object" ? null : GetClass(baseImpl?.Name ?? "java/lang/Object");
                    }
                }
                return GetClass(name);
            }
        }

        static JavaClass GetClass(string name)
        {
            if (!classes.TryGetValue(name, out var c))
            {
                c = new JavaClass(name, NextHandle());
                classes[name] = c;
                classesByHandle[c.Handle] = c;
                if (name != "java/lang/Object" && classes.TryGetValue("java/lang/Object", out var root))
                {
                    c.Super = root;
                }
            }
            return c;
        }

        internal static JavaClass ClassByHandle(IntPtr handle)
        {
            lock (gate)
            {
                return classesByHandle.TryGetValue(handle, out var c) ? c : throw new Java.Lang.RuntimeException("JNI: no class for handle " + handle);
            }
        }

        /// <summary>The nearest type of the hierarchy that binds a Java class ([Register] on the class itself).</summary>
        internal static Type BoundType(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.GetCustomAttributes(typeof(Android.Runtime.RegisterAttribute), false).Length > 0)
                {
                    return t;
                }
            }
            return typeof(Java.Lang.Object);
        }

        /// <summary>The Java class of a managed type: its bound class, or a class made for a managed subclass (ACW) whose super is the bound class.</summary>
        internal static JavaClass ClassOf(Type type)
        {
            var bound = BoundType(type);
            var reg = (Android.Runtime.RegisterAttribute)bound.GetCustomAttributes(typeof(Android.Runtime.RegisterAttribute), false)[0];
            var boundClass = FindClass(reg.Name);
            if (bound == type)
            {
                return boundClass;
            }
            lock (gate)
            {
                var acw = GetClass("acw/" + type.FullName.Replace('.', '/').Replace('+', '_'));
                acw.Super = boundClass;
                acw.ManagedSubclass = type;
                return acw;
            }
        }

        internal static IntPtr GetMethodId(IntPtr kls, string name, string signature)
        {
            lock (gate)
            {
                methodIds.Add(new MethodRef { Name = name, Signature = signature });
                return new IntPtr(methodIds.Count);
            }
        }

        internal static MethodRef Method(IntPtr id)
        {
            lock (gate)
            {
                return methodIds[(int)id - 1];
            }
        }

        // ---- objects ----

        internal static IntPtr NewObject(JavaClass cls, string constructorSignature)
        {
            var instance = (JavaInstance)Activator.CreateInstance(cls.MostDerivedImplementation());
            instance.Handle = NextHandle();
            instance.Class = cls;
            lock (gate)
            {
                instances[instance.Handle] = instance;
            }
            return instance.Handle;
        }

        /// <summary>Runs the Java constructor (a method named init on the implementation, if any).</summary>
        internal static void Construct(IntPtr handle, object[] args)
        {
            var instance = Instance(handle);
            var init = FindJavaMethod(instance.GetType(), "init", args.Length);
            init?.Invoke(instance, args);
        }

        /// <summary>The Java object of a handle (a plain managed object gets one of its bound class on first use).</summary>
        public static JavaInstance Instance(IntPtr handle)
        {
            lock (gate)
            {
                if (instances.TryGetValue(handle, out var instance))
                {
                    return instance;
                }
            }
            var peer = Peer(handle) ?? throw new Java.Lang.RuntimeException("JNI: invalid handle " + handle);
            var cls = ClassOf(peer.GetType());
            var made = (JavaInstance)Activator.CreateInstance(cls.MostDerivedImplementation());
            made.Handle = handle;
            made.Class = cls;
            made.Peer = peer;
            lock (gate)
            {
                instances[handle] = made;
            }
            return made;
        }

        static Java.Lang.Object Peer(IntPtr handle)
        {
            lock (gate)
            {
                if (instances.TryGetValue(handle, out var instance) && instance.Peer != null)
                {
                    return instance.Peer;
                }
                return peers.TryGetValue(handle, out var weak) ? weak.Target as Java.Lang.Object : null;
            }
        }

        /// <summary>Releases a Java object (the managed peer was disposed).</summary>
        internal static void Release(IntPtr handle)
        {
            lock (gate)
            {
                instances.Remove(handle);
                peers.Remove(handle);
            }
        }

        /// <summary>The managed peer of a handle, or a new wrapper of the nearest managed binding type (or its Invoker).</summary>
        public static T GetObject<T>(IntPtr handle) where T : class
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            if (Peer(handle) is T peer)
            {
                return peer;
            }
            return Wrap<T>(handle);
        }

        internal static T Wrap<T>(IntPtr handle) where T : class
        {
            JavaInstance instance;
            lock (gate)
            {
                instances.TryGetValue(handle, out instance);
            }
            Type type = null;
            for (var c = instance?.Class; c != null && type == null; c = c.Super)
            {
                var t = BindingType(c.Name);
                if (t != null && typeof(T).IsAssignableFrom(t))
                {
                    type = t;
                }
            }
            type = type ?? typeof(T);
            if (type.IsAbstract || type.IsInterface)
            {
                type = type.Assembly.GetType(type.FullName + "Invoker") ?? type.Assembly.GetType(type.Namespace + "." + type.Name.TrimStart('I') + "Invoker");
            }
            if (type == null)
            {
                return null;
            }
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }, null);
            var wrapper = ctor?.Invoke(new object[] { handle, Android.Runtime.JniHandleOwnership.DoNotTransfer }) as T;
            return wrapper;
        }

        /// <summary>Managed binding type of a Java class: the bindings' type registrations first, then their [Register] attributes.</summary>
        static Type BindingType(string javaName)
        {
            lock (gate)
            {
                if (boundTypes == null)
                {
                    boundTypes = new Dictionary<string, Type>();
                    var seen = new HashSet<string>();
                    var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
                    while (pending.Count > 0)
                    {
                        var asm = pending.Dequeue();
                        if (!seen.Add(asm.FullName))
                        {
                            continue;
                        }
                        foreach (var r in asm.GetReferencedAssemblies())
                        {
                            if (!seen.Contains(r.FullName))
                            {
                                try { pending.Enqueue(Assembly.Load(r)); } catch (Exception) { }
                            }
                        }
                        if (asm != typeof(JavaVM).Assembly && !asm.GetReferencedAssemblies().Any(r => r.Name == typeof(JavaVM).Assembly.GetName().Name))
                        {
                            continue;
                        }
                        Type[] types;
                        try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        foreach (var t in types)
                        {
                            if (t.FullName == "Java.Interop.__TypeRegistrations")
                            {
                                t.GetMethod("RegisterPackages", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(null, null);
                                continue;
                            }
                            foreach (Android.Runtime.RegisterAttribute reg in t.GetCustomAttributes(typeof(Android.Runtime.RegisterAttribute), false))
                            {
                                if (!t.Name.EndsWith("Invoker", StringComparison.Ordinal) && !boundTypes.ContainsKey(reg.Name))
                                {
                                    boundTypes[reg.Name] = t;
                                }
                            }
                        }
                    }
                }
            }
            var registered = TypeManager.Lookup(javaName);
            if (registered != null)
            {
                return registered;
            }
            lock (gate)
            {
                return boundTypes.TryGetValue(javaName, out var bt) ? bt : null;
            }
        }

        // ---- calls ----

        internal static char[] ParameterKinds(string signature)
        {
            var kinds = new List<char>();
            int n = 1;
            while (n < signature.Length && signature[n] != ')')
            {
                char k = signature[n];
                if (k == '[')
                {
                    while (signature[n] == '[') n++;
                    if (signature[n] == 'L') n = signature.IndexOf(';', n);
                    kinds.Add('[');
                }
                else if (k == 'L')
                {
                    n = signature.IndexOf(';', n);
                    kinds.Add('L');
                }
                else
                {
                    kinds.Add(k);
                }
                n++;
            }
            return kinds.ToArray();
        }

        static MethodInfo FindJavaMethod(Type impl, string name, int arity)
        {
            return impl.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arity);
        }

        /// <summary>A virtual Java call: a managed override of a managed subclass wins, else the Java code of the object's class.</summary>
        public static object CallVirtual(IntPtr target, string name, string signature, params object[] args)
        {
            var instance = Instance(target);
            if (instance.Class.ManagedSubclass != null && instance.Peer != null && TryCallManaged(instance, name, signature, args, out var result))
            {
                return result;
            }
            return CallNonvirtual(target, instance.Class, name, signature, args);
        }

        /// <summary>Runs the Java code of a method as declared in a class or its supers.</summary>
        public static object CallNonvirtual(IntPtr target, JavaClass start, string name, string signature, params object[] args)
        {
            var instance = Instance(target);
            for (var c = start; c != null; c = c.Super)
            {
                if (c.Implementation == null || !c.Implementation.IsInstanceOfType(instance))
                {
                    continue;
                }
                var m = FindJavaMethod(c.Implementation, name, args.Length);
                if (m != null)
                {
                    var ps = m.GetParameters();
                    for (int n = 0; n < args.Length; n++)
                    {
                        if (args[n] != null && ps[n].ParameterType != typeof(object) && args[n].GetType() != ps[n].ParameterType)
                        {
                            args[n] = Convert.ChangeType(args[n], ps[n].ParameterType);
                        }
                    }
                    try
                    {
                        return m.Invoke(instance, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        throw;
                    }
                }
            }
            throw new Java.Lang.RuntimeException("java.lang.NoSuchMethodError: " + start.Name + "." + name + signature);
        }

        /// <summary>Calls the override a managed subclass made of a registered method, through the binding's connector (as the ACW does).</summary>
        static bool TryCallManaged(JavaInstance instance, string name, string signature, object[] args, out object result)
        {
            result = null;
            var type = instance.Peer.GetType();
            var candidates = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(m => new { Method = m, Base = m.GetBaseDefinition() })
                .Concat(type.GetInterfaces().SelectMany(i => i.GetMethods()).Select(m => new { Method = m, Base = m }));
            foreach (var c in candidates)
            {
                var reg = c.Base.GetCustomAttribute<Android.Runtime.RegisterAttribute>(false);
                if (reg == null || reg.Name != name || reg.Signature != signature || string.IsNullOrEmpty(reg.Connector))
                {
                    continue;
                }
                if (!c.Method.DeclaringType.IsInterface && c.Method.DeclaringType.GetCustomAttributes(typeof(Android.Runtime.RegisterAttribute), false).Length > 0)
                {
                    // Not overridden below the bound class: the Java code runs.
                    return false;
                }
                var connectorType = c.Base.DeclaringType;
                var connector = reg.Connector;
                int colon = connector.IndexOf(':');
                if (colon > 0)
                {
                    connectorType = Type.GetType(connector.Substring(colon + 1)) ?? connectorType.Assembly.GetType(connector.Substring(colon + 1).Split(',')[0].Trim());
                    connector = connector.Substring(0, colon);
                }
                var getHandler = connectorType?.GetMethod(connector, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (getHandler == null)
                {
                    return false;
                }
                var callback = (Delegate)getHandler.Invoke(null, null);
                var full = new object[args.Length + 2];
                full[0] = IntPtr.Zero;
                full[1] = instance.Handle;
                Array.Copy(args, 0, full, 2, args.Length);
                try
                {
                    result = callback.DynamicInvoke(full);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return true;
            }
            return false;
        }
    }
}
