/*
 * Maps names to types by scanning assemblies for CustomClassAttribute, or a subclass, and reading
 * each attribute's ClassName and ClassType. Matches are stored in the static typeDic, which
 * GetCustomClass, GetCustomClass<T> and GetAllCustomClass share. GetAllCustomClass fills that
 * cache in one pass, so later lookups skip the scan. GetClasses collects attribute instances of
 * one exact type, and GetType finds a type by its simple name in the executing assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SELBETO
{

    public class ReflectUtil
    {
        /// <summary>
        /// 自定义类反射缓存
        /// </summary>
        private static Dictionary<string, Type> typeDic = new Dictionary<string, Type>();

        /// <summary>
        /// 自定义类的反射
        /// </summary>
        public static Type GetCustomClass(string _className)
        {
            Type type = null;

            // A cached name returns at once. A name that matches nothing is not cached, so every
            // miss repeats the full scan and returns null.
            if ( typeDic.TryGetValue( _className, out type ) )
            {
                return type;
            }

            // Only the assembly that defines CustomClassAttribute is scanned, so attributes on
            // types in other assemblies are not found here.
            Type[] types = Assembly.GetAssembly(typeof(CustomClassAttribute)).GetTypes();
            for (int i = 0; i < types.Length; i++)                                //遍历程序集中的所有类
            {
                // Passing false leaves out attributes inherited from base classes.
                object[] attributes = types[i].GetCustomAttributes(false);   //遍历每个类中的自定义属性，访问者为public的自定义属性
                for (int j = 0; j < attributes.Length; j++)
                {
                    CustomClassAttribute attribute = attributes[j] as CustomClassAttribute;
                    if (attribute != null)
                    {
                        if (attribute.ClassName == _className)// 类比较
                        {
                            // The returned type is the ClassType stored in the attribute, which
                            // need not be the type the attribute is placed on.
                            type = attribute.ClassType;
                            typeDic.Add(_className, type);
                            break;
                        }
                    }
                }
            }

            return type;
        }

        public static Type GetCustomClass<T>(string _className) where T:CustomClassAttribute
        {
            Type type = null;

            if ( typeDic.TryGetValue( _className, out type ) )
            {
                return type;
            }

            // This scans the assembly that defines T and accepts T or any subclass of it. It reads
            // and writes the same name-keyed cache, so a name cached by one call is returned to
            // later calls whatever T they use.
            Type[] types = Assembly.GetAssembly(typeof(T)).GetTypes();
            for (int i = 0; i < types.Length; i++)                                //遍历程序集中的所有类
            {
                object[] attributes = types[i].GetCustomAttributes(false);   //遍历每个类中的自定义属性，访问者为public的自定义属性
                for (int j = 0; j < attributes.Length; j++)
                {
                    T attribute = attributes[j] as T;
                    if (attribute != null)
                    {
                        if (attribute.ClassName == _className)// 类比较
                        {
                            type = attribute.ClassType;
                            typeDic.Add(_className, type);
                            break;
                        }
                    }
                }
            }

            return type;
        }


        /// <summary>
        /// 比如：获取全部命令
        /// </summary>
        public static List<T> GetClasses<T>() where T : Attribute
        {
            List<T> commandList = new List<T>();
            commandList.Clear();
            // Only attributes of exactly type T are collected, not subclasses.
            Type[] types = Assembly.GetAssembly(typeof(T)).GetTypes();
            for (int i = 0; i < types.Length; i++)                                //遍历程序集中的所有类
            {
                object[] attributes = types[i].GetCustomAttributes(false);   //遍历每个类中的自定义属性，访问者为public的自定义属性
                for (int j = 0; j < attributes.Length; j++)
                {
                    if (attributes[j].GetType() == typeof(T))
                        commandList.Add(attributes[j] as T);
                }
            }
            return commandList;
        }


        public static Type GetType(string className)
        {
            // Name is the simple name without namespace; when several types share it, the first
            // one GetTypes lists is returned.
            var type = Assembly.GetExecutingAssembly().GetTypes().FirstOrDefault(t => t.Name == className);

            if (type == null)
            {
                // Unlike GetCustomClass, a missing name throws here instead of returning null.
                throw new Exception(string.Format("类名为：{0}的命令不存在", className));
            }
            return type;
        }

        public static void GetAllCustomClass()
        {
            Type[] types = Assembly.GetAssembly(typeof(CustomClassAttribute)).GetTypes();

            for (int i = 0; i < types.Length; i++)                                //遍历程序集中的所有类
            {
                object[] attributes = types[i].GetCustomAttributes(false);   //遍历每个类中的自定义属性，访问者为public的自定义属性
                for (int j = 0; j < attributes.Length; j++)
                {
                    CustomClassAttribute attribute = attributes[j] as CustomClassAttribute;
                    if (attribute != null)
                    {
                        // The indexer overwrites, so when two attributes share a ClassName the one
                        // scanned last wins, and entries already cached are replaced.
                        typeDic[attribute.ClassName] = attribute.ClassType;
                    }
                }
            }
        }
    }
}
