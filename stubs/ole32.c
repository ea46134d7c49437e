/* Stand-in for Windows COM activation (ole32.dll) under Mono, and a native connection point.
   CoRegisterClassObject keeps a class factory, CoCreateInstance creates through it.
   ConnectionPointCreate makes an IConnectionPoint for one IID; ConnectionPointSinks lists its advised sinks. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } GUID;
typedef struct Unknown { struct UnknownVtbl *vtbl; } Unknown;
typedef struct UnknownVtbl {
    HRESULT (*QueryInterface)(Unknown *self, const GUID *iid, void **out);
    uint32_t (*AddRef)(Unknown *self);
    uint32_t (*Release)(Unknown *self);
    HRESULT (*CreateInstance)(Unknown *self, Unknown *outer, const GUID *iid, void **out); /* IClassFactory only */
} UnknownVtbl;

#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_POINTER ((HRESULT)0x80004003)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define CONNECT_E_NOCONNECTION ((HRESULT)0x80040200)

static const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IClassFactory = {0x00000001, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IConnectionPoint = {0xB196B286, 0xBAB4, 0x101A, {0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07}};

#define MAX_CLASSES 16
static struct { GUID clsid; Unknown *factory; } classes[MAX_CLASSES];
static int class_count;

HRESULT CoRegisterClassObject(const GUID *clsid, Unknown *factory, uint32_t context, uint32_t flags, uint32_t *registration)
{
    if (class_count == MAX_CLASSES)
        return E_NOTIMPL;
    factory->vtbl->AddRef(factory);
    classes[class_count].clsid = *clsid;
    classes[class_count].factory = factory;
    *registration = ++class_count;
    return 0;
}

HRESULT CoCreateInstance(const GUID *clsid, Unknown *outer, uint32_t context, const GUID *iid, void **out)
{
    for (int i = 0; i < class_count; i++) {
        if (memcmp(&classes[i].clsid, clsid, sizeof(GUID)) == 0) {
            Unknown *factory;
            HRESULT hr = classes[i].factory->vtbl->QueryInterface(classes[i].factory, &IID_IClassFactory, (void **)&factory);
            if (hr != 0)
                return hr;
            hr = factory->vtbl->CreateInstance(factory, outer, iid, out);
            factory->vtbl->Release(factory);
            return hr;
        }
    }
    *out = NULL;
    return REGDB_E_CLASSNOTREG;
}

typedef struct ConnectionPoint {
    void **vtbl;
    uint32_t refs;
    GUID iid;
    uint32_t next_cookie;
    int count;
    struct { uint32_t cookie; Unknown *sink; } sinks[64];
} ConnectionPoint;

static HRESULT cp_query_interface(ConnectionPoint *self, const GUID *iid, void **out)
{
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) && memcmp(iid, &IID_IConnectionPoint, sizeof(GUID))) {
        *out = NULL;
        return E_NOINTERFACE;
    }
    self->refs++;
    *out = self;
    return 0;
}

static uint32_t cp_add_ref(ConnectionPoint *self) { return ++self->refs; }

static uint32_t cp_release(ConnectionPoint *self)
{
    uint32_t refs = --self->refs;
    if (refs == 0) {
        for (int i = 0; i < self->count; i++)
            self->sinks[i].sink->vtbl->Release(self->sinks[i].sink);
        free(self);
    }
    return refs;
}

static HRESULT cp_get_connection_interface(ConnectionPoint *self, GUID *iid)
{
    if (!iid)
        return E_POINTER;
    *iid = self->iid;
    return 0;
}

static HRESULT cp_not_implemented(void) { return E_NOTIMPL; }

static HRESULT cp_advise(ConnectionPoint *self, Unknown *sink, uint32_t *cookie)
{
    if (!sink || !cookie)
        return E_POINTER;
    if (self->count == 64)
        return E_NOTIMPL;
    sink->vtbl->AddRef(sink);
    self->sinks[self->count].sink = sink;
    self->sinks[self->count].cookie = *cookie = ++self->next_cookie;
    self->count++;
    return 0;
}

static HRESULT cp_unadvise(ConnectionPoint *self, uint32_t cookie)
{
    for (int i = 0; i < self->count; i++) {
        if (self->sinks[i].cookie == cookie) {
            Unknown *sink = self->sinks[i].sink;
            memmove(&self->sinks[i], &self->sinks[i + 1], (self->count - i - 1) * sizeof(self->sinks[0]));
            self->count--;
            sink->vtbl->Release(sink);
            return 0;
        }
    }
    return CONNECT_E_NOCONNECTION;
}

/* IUnknown, then IConnectionPoint: GetConnectionInterface, GetConnectionPointContainer, Advise, Unadvise, EnumConnections */
static void *cp_vtbl[] = {
    cp_query_interface, cp_add_ref, cp_release,
    cp_get_connection_interface, cp_not_implemented, cp_advise, cp_unadvise, cp_not_implemented,
};

/* A new connection point for iid, holding one reference for the caller. */
ConnectionPoint *ConnectionPointCreate(const GUID *iid)
{
    ConnectionPoint *cp = calloc(1, sizeof(ConnectionPoint));
    cp->vtbl = cp_vtbl;
    cp->refs = 1;
    cp->iid = *iid;
    return cp;
}

/* Copies up to max advised sinks, in the order advised, and returns how many are advised. */
int ConnectionPointSinks(ConnectionPoint *cp, Unknown **sinks, int max)
{
    for (int i = 0; i < cp->count && i < max; i++)
        sinks[i] = cp->sinks[i].sink;
    return cp->count;
}
