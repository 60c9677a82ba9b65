/*
 * Declares a class that has no fields, methods or base type.
 */
using UnityEngine;
using LitJson;

public class JsonDataDefine {

}
