/*
 * Stand-in for the native seal engine libraries that TorbeRio.Seal reaches by DllImport (UTCAUI,
 * UTCJSinW, UTCJSinE, UTCJSinA and their 64-bit twins): TorbeRio.Seal.dll.config maps them all to
 * this one library under Mono. Each export hands its call, arguments unchanged, to the static method
 * of the same name of SealEngine.Engine in SealEngine.dll beside this library, through the embedding
 * API of the Mono runtime that runs the caller; it returns that method's code, or -1 when it can't.
 * The build compiles it with cc (stubs/SealEngine/SealEngine.csproj).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>

typedef void Mono;
extern Mono *mono_domain_get(void);
extern Mono *mono_domain_assembly_open(Mono *domain, const char *name);
extern Mono *mono_assembly_get_image(Mono *assembly);
extern Mono *mono_class_from_name(Mono *image, const char *name_space, const char *name);
extern Mono *mono_class_get_method_from_name(Mono *klass, const char *name, int param_count);
extern Mono *mono_string_new(Mono *domain, const char *text);
extern Mono *mono_runtime_invoke(Mono *method, void *obj, void **params, Mono **exc);
extern void *mono_object_unbox(Mono *obj);

typedef const char *str;
#define S(s) mono_string_new(mono_domain_get(), (s) ? (s) : "")

/* Calls SealEngine.Engine.<name> with count arguments (strings as MonoString, numbers by address). */
static int call(const char *name, void **args, int count)
{
    static Mono *engine;
    Mono *method, *exc = NULL, *ret;
    if (!engine)
    {
        Dl_info info;
        char path[4096] = "";
        if (dladdr((void *)call, &info) && info.dli_fname && strlen(info.dli_fname) < sizeof(path) - 32)
            strcpy(path, info.dli_fname);
        char *slash = strrchr(path, '/');
        strcpy(slash ? slash + 1 : path, "SealEngine.dll");
        Mono *assembly = mono_domain_assembly_open(mono_domain_get(), path);
        if (assembly)
            engine = mono_class_from_name(mono_assembly_get_image(assembly), "SealEngine", "Engine");
        if (!engine)
            return -1;
    }
    method = mono_class_get_method_from_name(engine, name, count);
    if (!method)
        return -1;
    ret = mono_runtime_invoke(method, NULL, args, &exc);
    return exc || !ret ? -1 : *(int *)mono_object_unbox(ret);
}

int DoGetinfoEX(str doPassword, str initData, str sealList, str selectSeal, str serverPassword,
    str eKeyPassword, str pfxPassword, str otherPassword)
{
    void *a[] = { S(doPassword), S(initData), S(sealList), S(selectSeal), S(serverPassword), S(eKeyPassword),
        S(pfxPassword), S(otherPassword) };
    return call("DoGetinfoEX", a, 8);
}

#define OFFICE_SEAL(name) \
int name(int function, str server, str user, str password, str file, int regular, str role, int lockFile, \
    int entityShow, str sealSel, str signSel) \
{ \
    void *a[] = { &function, S(server), S(user), S(password), S(file), &regular, S(role), &lockFile, &entityShow, \
        S(sealSel), S(signSel) }; \
    return call(#name, a, 11); \
}
OFFICE_SEAL(DoSealinWordFileEXSecurity)
OFFICE_SEAL(DoSealinExcelFileEXSecurity)

#define OFFICE_SEAL_POS(name) \
int name(int function, str server, str user, str password, str file, int regular, str role, int lockFile, \
    int entityShow, int page, double x, double y, double x2, double y2, str sealSel, str signSel) \
{ \
    void *a[] = { &function, S(server), S(user), S(password), S(file), &regular, S(role), &lockFile, &entityShow, \
        &page, &x, &y, &x2, &y2, S(sealSel), S(signSel) }; \
    return call(#name, a, 16); \
}
OFFICE_SEAL_POS(DoSealinWordFileEXPosSecurity)
OFFICE_SEAL_POS(DoSealinExcelFileEXPosSecurity)

int DoSealinAutoCADFilePosServerSecurity(int function, str file, str role, double x, double y, double x2, double y2,
    str server, str user, str password, int regular, int showMode, int lockFile, int show, str sealSel, str signSel)
{
    void *a[] = { &function, S(file), S(role), &x, &y, &x2, &y2, S(server), S(user), S(password), &regular,
        &showMode, &lockFile, &show, S(sealSel), S(signSel) };
    return call("DoSealinAutoCADFilePosServerSecurity", a, 16);
}

#define DELETE_SEALS(name) \
int name(str user, str password, str file, int regular, str role) \
{ \
    void *a[] = { S(user), S(password), S(file), &regular, S(role) }; \
    return call(#name, a, 5); \
}
DELETE_SEALS(DoDelSealInWordFileAll)
DELETE_SEALS(DoDelSealInExcelFile)
DELETE_SEALS(DoDelSealInAutoCADFile)

#define JUDGE_SEALS(name) \
int name(str file, str resultFile) \
{ \
    void *a[] = { S(file), S(resultFile) }; \
    return call(#name, a, 2); \
}
JUDGE_SEALS(JudgeSealinWordFileEX20170808)
JUDGE_SEALS(JudgeSealinExcelFileEX20170808)
JUDGE_SEALS(JudgeSealinCADFileEX20170808)
